/*
 * Filters the module icons of one open scroll list by difficulty level and tracks which of four
 * scroll lists is open. The three switch methods store a level flag in Global and then reapply the
 * filter. majListeOuverte hides the previously open list, records the new index in
 * Global.moduleSelec, then shows and filters the new list, with 0 meaning that no list is open.
 */
using UnityEngine;

public class switchDifficulteNewBehaviourScript : MonoBehaviour {

    public GameObject ScrollN;
    public GameObject ScrollS;
    public GameObject ScrollE;
    public GameObject ScrollW;
    GameObject[] aScrolls;

    void Start() {
        // Slot 0 stays null so that Global.moduleSelec can be used directly as an index, with 0
        // meaning none; the other slots run N, E, S, W.
        aScrolls = new GameObject[5];
        aScrolls[0] = null;
        aScrolls[1] = ScrollN;
        aScrolls[2] = ScrollE;
        aScrolls[3] = ScrollS;
        aScrolls[4] = ScrollW;
    }

    public void switchEasy(bool bDifficulte) {
        Global.bEasy = bDifficulte;
        majDifficulte();
    }

    public void switchMedium(bool bDifficulte) {
        Global.bMedium = bDifficulte;
        majDifficulte();
    }

    public void switchHard(bool bDifficulte) {
        Global.bHard = bDifficulte;
        majDifficulte();
    }

    void majDifficulte() {
        if (Global.moduleSelec != 0) {
            // Icons are expected under the scroll's first child's first child, and each must carry
            // a difficulte component. Level n is shown when its flag is on and hidden otherwise;
            // for example, bEasy true with the other two false leaves only diff 0 active. Icons
            // with any other diff value are left unchanged.
            int nbObjs = aScrolls[Global.moduleSelec].transform.GetChild(0).GetChild(0).childCount;
            for (int a = 0; a < nbObjs; a++) {
                int difficulteObj = aScrolls[Global.moduleSelec].transform.GetChild(0).GetChild(0).GetChild(a).GetComponent<difficulte>().diff;

                if (Global.bEasy) {
                    if(difficulteObj == 0) {
                        aScrolls[Global.moduleSelec].transform.GetChild(0).GetChild(0).GetChild(a).gameObject.SetActive(true);
                    }
                } else {
                    if(difficulteObj == 0) {
                        aScrolls[Global.moduleSelec].transform.GetChild(0).GetChild(0).GetChild(a).gameObject.SetActive(false);
                    }
                }
                if (Global.bMedium) {
                    if(difficulteObj == 1) {
                        aScrolls[Global.moduleSelec].transform.GetChild(0).GetChild(0).GetChild(a).gameObject.SetActive(true);
                    }
                } else {
                    if(difficulteObj == 1) {
                        aScrolls[Global.moduleSelec].transform.GetChild(0).GetChild(0).GetChild(a).gameObject.SetActive(false);
                    }
                }
                if (Global.bHard) {
                    if(difficulteObj == 2) {
                        aScrolls[Global.moduleSelec].transform.GetChild(0).GetChild(0).GetChild(a).gameObject.SetActive(true);
                    }
                } else {
                    if(difficulteObj == 2) {
                        aScrolls[Global.moduleSelec].transform.GetChild(0).GetChild(0).GetChild(a).gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    public void majListeOuverte(int indiceListe) {
        if (Global.moduleSelec != 0) {
            aScrolls[Global.moduleSelec].SetActive(false);
        }
        Global.moduleSelec = indiceListe;
        if(indiceListe == 0)
            return;

        aScrolls[indiceListe].SetActive(true);
        majDifficulte();
    }
}
