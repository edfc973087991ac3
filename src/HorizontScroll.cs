/*
 * Each frame it finds the button whose x is nearest the center, eases that button to the center,
 * and eases its neighbours to two screen widths on either side in local space. The factor is 5 per
 * second.
 */
using UnityEngine;
using UnityEngine.UI;

public class HorizontScroll : MonoBehaviour {

    public Button[] bttn;

    public RectTransform center;

    private int bttnLength;

    // Use this for initialization
    void Start() {
        bttnLength = bttn.Length;
    }

    // Update is called once per frame
    void Update() {
        Debug.Log(this.name + " | " + this.transform.position);
        // -1 marks that no button has been measured yet. With no buttons, nothing moves.
        int minObjNum = -1;

        float minDistance = -1;

        for (int i = 0; i < bttnLength; i++) {
            float distance = Mathf.Abs(this.center.transform.position.x - bttn[i].transform.position.x);
            if (minObjNum == -1) { //Только при первом запуске
                minDistance = distance;
                minObjNum = i;
            } else {
                // The strict comparison keeps the lower index on a tie.
                if (distance < minDistance) {
                    minDistance = distance;
                    minObjNum = i;
                }
            }
        }

        if (minObjNum != -1) {
            bttn[minObjNum].transform.position = (Vector2.Lerp(bttn[minObjNum].transform.position, this.center.transform.position, Time.deltaTime * 5f));

            // Index 0 has no left neighbour and the last index no right one.
            if (minObjNum + 1 < bttnLength) {
                // Screen.width is in pixels but is added to a local coordinate.
                Vector2 mCenter = new Vector2(bttn[minObjNum].transform.localPosition.x + (Screen.width * 2), this.center.transform.localPosition.y);
                bttn[minObjNum + 1].transform.localPosition = (Vector2.Lerp(bttn[minObjNum + 1].transform.localPosition, mCenter, Time.deltaTime * 5f));
            }
            if (minObjNum != 0) {
                Vector2 mCenter2 = new Vector2(bttn[minObjNum].transform.localPosition.x - (Screen.width * 2), this.center.transform.localPosition.y);
                bttn[minObjNum - 1].transform.localPosition = (Vector2.Lerp(bttn[minObjNum - 1].transform.localPosition, mCenter2, Time.deltaTime * 5f));
            }


        }

    }
}
