/*
 * Animates the clothing copies made by Draggable, which reports its state as a number. Start
 * clones GroupClothes once per clothing type to make the containers that copies are parented
 * under. Each frame Update scans every clothing tag. Copies in state 0 or 4 fly back to their
 * shelf original and are destroyed on arrival. Copies in state 1 ease to their own target; on
 * arrival they switch to state 3 and are layered by tag order. A copy in state 1 also sends the
 * other copies of its type, and any types it clashes with, back home.
 */
using UnityEngine;
using System;

public class DragDrop : MonoBehaviour {

    /// <summary>
    /// Snap radius read by Draggable through getDistance. A drop closer than this, measured in
    /// local position, places the item.
    /// </summary>
    public float distance = 150;

    public float smoothTime = 10f;


    /// <summary>
    /// The order is the layering order: the index becomes a placed item's anchored z. These are
    /// also the names of the containers. Unity raises an error for any tag here that is not defined
    /// in the project.
    /// </summary>
    string[] NameType = { "eyes", "eyebrows", "lips", "tights", "shoes-under-jeans", "jeans", "skirt", "shoes", "leg-warmers", "belt", "top", "dress", "bracelet", "jacket", "jacket-big", "nec", "zont", "scarf", "bag", "hair", "bracelet-up", "glass", "ear", "hat", "inhand", "nose" };

    /// <summary>
    /// Read once by each Draggable in its Start. When set, copies in state 1 are not moved by this
    /// script.
    /// </summary>
    public bool debug = false;

    public float getDistance() {
        return this.distance;
    }

    public bool isDebug() {
        return this.debug;
    }

    void Start() {
        CreateObjectClothes();
    }

    // Update is called once per frame
    void Update() {
        AnimationClothesChange();
    }

    void AnimationClothesChange() {
        for (int i = 0; i < NameType.Length; i++) {
            GameObject[] go = GameObject.FindGameObjectsWithTag(NameType[i]);
         

            for (int j = 0; j < go.Length; j++) {
                if (go[j].GetComponent<Draggable>().IsCopyObj()) {
                    int type_move = go[j].GetComponent<Draggable>().GetTypeMove();
                    if (type_move == 0 || type_move == 4) {
                        Vector2 pos = go[j].transform.position;

                        GameObject origin = go[j].GetComponent<Draggable>().GetOriginObj();

                        // The Unity object check is false for a missing or destroyed origin.
                        if (origin) {
                            Vector2 pos2 = origin.transform.position;

                            go[j].transform.position = Vector2.Lerp(go[j].transform.position, origin.transform.position, Time.deltaTime * smoothTime);

                            // Arrival is either equal world positions from before this frame's
                            // move, or local positions within 30. Resetting the original's z
                            // undoes the -10 that Draggable gave it when the copy was spawned.
                            if (pos == pos2 || Get2dDistance(go[j].transform.localPosition, origin.transform.localPosition) <= 30) {
                                origin.transform.localPosition = new Vector3(origin.transform.localPosition.x, origin.transform.localPosition.y, 0);
                                Destroy(go[j]);
                            } else if (Get2dDistance(pos, pos2) <= 10) {
                                go[j].transform.localScale = Vector2.Lerp(go[j].transform.localScale, origin.transform.localScale, Time.deltaTime * smoothTime);
                            }
                        }
                    } else if (type_move == 1 && !isDebug()) {

                        Vector2 pos1 = go[j].transform.localPosition;
                        Vector2 pos2 = go[j].GetComponent<Draggable>().GetPosition();

                        go[j].transform.localPosition = Vector2.Lerp(pos1, pos2, Time.deltaTime * smoothTime);

                        // Within 1 unit the copy snaps exactly to its target and becomes state 3,
                        // so this branch stops handling it. The z of i stacks later types above
                        // earlier ones.
                        if (pos1 == pos2 || Get2dDistance(pos1, pos2) <= 1) {
                            go[j].GetComponent<Draggable>().SetTypeMove(3);
                            go[j].transform.localPosition = pos2;
                            go[j].GetComponent<RectTransform>().anchoredPosition3D =
                                new Vector3(go[j].GetComponent<RectTransform>().anchoredPosition3D.x,
                                go[j].GetComponent<RectTransform>().anchoredPosition3D.y,
                                i);
                        }



                        // Keeps one copy per type: every other copy with this tag goes home. This
                        // runs each frame while the item is in state 1.
                        RemoveClothes(go[j].tag, go[j]);

                        //Удаление одежды, которая не вмещается(Много вещей)
                        if (go[j].tag.Equals("dress")) {
                            RemoveClothes("jeans");
                            RemoveClothes("top");
                            RemoveClothes("skirt");
                        }
                        if (go[j].tag.Equals("jeans")) {
                            RemoveClothes("skirt");
                        }
                        if (go[j].tag.Equals("skirt")) {
                            RemoveClothes("jeans");
                        }

                        if (go[j].tag.Equals("jeans") || go[j].tag.Equals("top") || go[j].tag.Equals("skirt")) {
                            RemoveClothes("dress");
                        }
                    }
                }
            }
        }
    }//AnimationClothesChange

    /// <summary>
    /// Sends every copy with the tag home except clothes. When clothes is null, that means every
    /// copy.
    /// </summary>
    void RemoveClothes(string tag, GameObject clothes = null) {
        GameObject[] go = GameObject.FindGameObjectsWithTag(tag);
        for (int i = 0; i < go.Length; i++) {
            if (go[i].GetComponent<Draggable>().IsCopyObj()) {
                if (clothes != null && clothes != go[i]) {
                    go[i].GetComponent<Draggable>().SetTypeMove(0);
                }
                if (clothes == null) {
                    go[i].GetComponent<Draggable>().SetTypeMove(0);
                }
            }
        }
    }

    /// <summary>
    /// Euclidean distance, for example (0,0) to (3,4) gives 5.
    /// </summary>
    double Get2dDistance(Vector2 pos1, Vector2 pos2) {
        return Math.Sqrt(Math.Pow(pos2.x - pos1.x, 2) + Math.Pow(pos2.y - pos1.y, 2));
    }


    /// <summary>
    /// Sends every placed or moving copy home, where the scan in Update destroys it.
    /// </summary>
    public void ResetClothes() {
        for (int i = 0; i < NameType.Length; i++) {
            GameObject[] go = GameObject.FindGameObjectsWithTag(NameType[i]);
      

            for (int j = 0; j < go.Length; j++) {
                if (go[j].GetComponent<Draggable>().IsCopyObj()) {
                    if (go[j].GetComponent<Draggable>().GetTypeMove() != 0) {
                        go[j].GetComponent<Draggable>().SetTypeMove(0);
                    }
                }
            }
        }
    }

    void CreateObjectClothes() {
        GameObject ObjClothes = GameObject.Find("GroupClothes");

        GameObject NewObj;

        // All clones are made before any is reparented. Instantiate copies children, so
        // reparenting inside this loop would nest earlier containers into later clones.
        for (int i = 0; i < NameType.Length; i++) {
            NewObj = Instantiate(ObjClothes);
            NewObj.name = NameType[i];
        }

        for (int j = 0; j < NameType.Length; j++) {
          
            NewObj = GameObject.Find(NameType[j]);
            
            // Passing false keeps the clone's local values under GroupClothes.
            NewObj.transform.SetParent(ObjClothes.transform, false);
        }
    }
}
