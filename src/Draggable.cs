/*
 * One script sits on both the shelf originals and their clones. It stores a state number that
 * DragDrop reads: 1 means fly to position, 2 means being dragged, 3 means placed and 0 means go
 * back. A press on an original spawns a copy in state 1, and a press on a copy sends it back. A
 * drag ends in state 1 or 0 depending on the distance from the target. Start reads the snap
 * distance and debug flag from DragDrop on bg_script.
 */
using UnityEngine;

using UnityEngine.EventSystems;



/// <summary>
/// Shelf items are originals; a press spawns a copy that is placed on the doll or returned, and a
/// drag takes that copy over (or spawns one when no press did).
/// Copies are told apart from originals by the "(" Unity adds to clone names.
/// </summary>
public class Draggable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

    /// <summary>
    /// The last copy this original spawned. It tests false once DragDrop destroys that copy, so a
    /// later drag spawns a new one.
    /// </summary>
    private GameObject copy;

    /// <summary>
    /// The "girl" object. Copies are created under its parent before being moved to their
    /// container.
    /// </summary>
    GameObject parent;

    /// <summary>
    /// Target local position for placing this item. Clones carry it over through Instantiate.
    /// </summary>
    public Vector2 position;

    /// <summary>
    /// Snap centre, copied from position in Start.
    /// </summary>
    Vector2 coord;

    private Vector3 scale = new Vector3(1f, 1f);

    double distance;

    Vector3 pos;

    private bool copyobj;

    /// <summary>
    /// State read and written by DragDrop; see the numbers above.
    /// </summary>
    private int type_move; 

    private GameObject origin;

    private bool debug;

    public void OnMouseDown() {
        
        // Originals have no "(" in their name. Unity names clones "Name(Clone)".
        if (this.name.IndexOf("(") == -1) {
            if (debug) {
                GameObject[] go = GameObject.FindGameObjectsWithTag(this.tag);

                for (int i = 0; i < go.Length; i++) {
                    if (go[i].GetComponent<Draggable>().IsCopyObj()) {
                        Debug.Log("" + go[i].name + " " + "Координаты: " + go[i].transform.localPosition);
                        go[i].GetComponent<Draggable>().SetTypeMove(0);
                        
                    }
                }
            }

            // Instantiate clones this script too, so the copy has its own Draggable, which
            // SetCopyObj and SetOriginObj then mark.
            copy = Instantiate(this.gameObject, this.transform.position, this.transform.rotation, parent.transform.parent);


            copy.GetComponent<Draggable>().SetCopyObj(true);

            copy.GetComponent<Draggable>().SetOriginObj(this.gameObject);

            // The original moves to z -10 while its copy is out; DragDrop puts it back at 0.
            this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, -10);

            

            copy.transform.localScale = this.scale;

            // The container is the object named after the tag, made by
            // DragDrop.CreateObjectClothes.
            copy.transform.SetParent(GameObject.Find(copy.tag).transform, false);   //Изменяет position и rotation!!!


            copy.GetComponent<Draggable>().SetTypeMove(1);

        } else {
            // Pressing a copy sends it home. In debug mode this happens only on a right button
            // press that frame.
            if (!debug) {
                this.GetComponent<Draggable>().SetTypeMove(0);
            }
            if (Input.GetKeyDown(KeyCode.Mouse1)) {
                this.GetComponent<Draggable>().SetTypeMove(0);
            }

        }
    }



    public void OnBeginDrag(PointerEventData eventData) {
        // A drag from the shelf spawns a copy only if no live copy from a press exists.
        if (this.name.IndexOf("(") == -1 && !copy) {

            if (debug) {
                GameObject[] go = GameObject.FindGameObjectsWithTag(this.tag);

                for (int i = 0; i < go.Length; i++) {
                    if (go[i].GetComponent<Draggable>().IsCopyObj()) {
                        Debug.Log("" + go[i].name + " " + "Координаты: " + go[i].transform.localPosition);
                        go[i].GetComponent<Draggable>().SetTypeMove(0);
                    }
                }
            }

            copy = Instantiate(this.gameObject, this.transform.position, this.transform.rotation, parent.transform.parent);


            copy.GetComponent<Draggable>().SetCopyObj(true);

            copy.GetComponent<Draggable>().SetOriginObj(this.gameObject);


            copy.transform.SetParent(GameObject.Find(copy.tag).transform, false);   //Изменяет position и rotation!!!

            this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, -10);
        }
    }



    /// <summary>
    /// Drag events go to the object where the drag began. Dragging an original moves its copy, and
    /// dragging a copy moves that copy.
    /// </summary>
    public void OnDrag(PointerEventData eventData) {

        GameObject obj;
        if (copy) {
            obj = copy;
        } else {
            obj = this.gameObject;
        }

        pos = new Vector3(Camera.main.ScreenToWorldPoint(eventData.position).x, Camera.main.ScreenToWorldPoint(eventData.position).y, obj.transform.position.z);
        obj.transform.position = pos;
        obj.transform.localScale = this.scale;

        

        // DragDrop leaves state 2 alone, so it does not pull against the pointer.
        obj.GetComponent<Draggable>().SetTypeMove(2);

    }



    public void OnEndDrag(PointerEventData eventData) {

        GameObject obj;
        if (copy) {
            obj = copy;
        } else {
            obj = this.gameObject;
        }

        if (!debug) {
            // With distance 150, a drop 100 from coord gives state 1 and the item eases onto the
            // doll; a drop 200 away gives state 0. In debug mode the item stays in state 2 so that
            // Update can nudge it.
            if (Get2dDistance(obj.transform.localPosition, coord) <= distance) {
                obj.GetComponent<Draggable>().SetTypeMove(1);
            } else {
                obj.GetComponent<Draggable>().SetTypeMove(0);
            }
        }
    }


    int isReallyWord(string name, string word) {
        // word is used as a regex pattern, so characters such as "(" have a special meaning in it.
        System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(word);
        return reg.Matches(name).Count;
    }


    double Get2dDistance(Vector2 pos1, Vector2 pos2) { //Получить расстояние между 2мя объектами
        return System.Math.Sqrt(System.Math.Pow((pos2.x - pos1.x), 2) + System.Math.Pow((pos2.y - pos1.y), 2));
    }

    void SetCopyObj(bool b) {
        copyobj = b;
    }

    public bool IsCopyObj() {
        return copyobj;
    }

    public void SetTypeMove(int type ) {
        type_move = type;
    }
    public int GetTypeMove() {
        return type_move;
    }

    void SetOriginObj(GameObject origin) {
        this.origin = origin;
    }

    public GameObject GetOriginObj() {
        return origin;
    }

    public Vector2 GetPosition() {
        return position;
    }

    void Start() {
        this.parent = GameObject.Find("girl");
        coord = this.position;

        // bg_script with a DragDrop must exist when this Start runs.
        distance = GameObject.Find("bg_script").GetComponent<DragDrop>().getDistance();
        debug = GameObject.Find("bg_script").GetComponent<DragDrop>().isDebug();
    }

    /// <summary>
    /// Debug mode: arrow keys nudge a dragged copy 0.1 per frame and Left Shift logs its local
    /// position, used for finding position values. Each copy moves itself only.
    /// </summary>
    void Update() {
        if (debug) {
            GameObject[] go = GameObject.FindGameObjectsWithTag(this.tag);

            for (int i = 0; i < go.Length; i++) {
                // Of the objects with this tag, only this object itself passes this test.
                if (go[i].GetComponent<Draggable>().IsCopyObj() && go[i] == this.gameObject) {
                    if (go[i].GetComponent<Draggable>().GetTypeMove() == 2) {
                        float shift = 0.1f;
                        // Besides logging, Left Shift sends the copy home.
                        if (Input.GetKeyDown(KeyCode.LeftShift)) {
                            Debug.Log("" + go[i].name + " " + "Координаты: " + go[i].transform.localPosition);
                            go[i].GetComponent<Draggable>().SetTypeMove(0);
                        }
                        // GetKey repeats every frame, so the nudge speed depends on frame rate.
                        if (Input.GetKey(KeyCode.UpArrow)) {
                            go[i].transform.localPosition = new Vector2(go[i].transform.localPosition.x, go[i].transform.localPosition.y + shift);
                        }

                        if (Input.GetKey(KeyCode.LeftArrow)) {
                            go[i].transform.localPosition = new Vector2(go[i].transform.localPosition.x - shift, go[i].transform.localPosition.y);
                        }
                        if (Input.GetKey(KeyCode.RightArrow)) {
                            go[i].transform.localPosition = new Vector2(go[i].transform.localPosition.x + shift, go[i].transform.localPosition.y);
                        }
                        if (Input.GetKey(KeyCode.DownArrow)) {
                            go[i].transform.localPosition = new Vector2(go[i].transform.localPosition.x, go[i].transform.localPosition.y - shift);
                        }
                    }
                }
            }
        }
    }
}
