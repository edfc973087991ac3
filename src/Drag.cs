using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Pages tagged "MenuCountry" follow the pointer on x, and this page's neighbours are kept half a
/// screen to either side of it.
/// </summary>
public class Drag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

    private bool dragging = false;

    /// <summary>
    /// The flag is set at drag start and cleared at drag end, so isDragging() is true while a drag
    /// is going on.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData) {
        dragging = true;
        Debug.Log("Begin");
    }

    public void OnEndDrag(PointerEventData eventData) {
        dragging = false;
        Debug.Log("End");
    }

    int id;



    public void OnDrag(PointerEventData eventData) {

        var pos = new Vector2(Camera.main.ScreenToWorldPoint(eventData.position).x, transform.position.y);
        transform.position = pos;

   
        // The first page has no left neighbour and the last no right one.
        if (id + 1 < country.Length) {
            // Так работает и если перемещать в право и в лево
            

            country[id+1].transform.localPosition = new Vector2(transform.localPosition.x + (Screen.width / 2), country[id+1].transform.localPosition.y);


        }
        if (id != 0) {
            // Так работает и если перемещать в право и в лево
            country[id - 1].transform.localPosition = new Vector2(transform.localPosition.x - (Screen.width / 2), country[id - 1].transform.localPosition.y);


        }
    }

    public bool isDragging() {
        return dragging;
    }

    


    GameObject[] country;

    private void Start() {
        // id is this object's index in the tag search result, so neighbour order follows that
        // array's order.
        country = GameObject.FindGameObjectsWithTag("MenuCountry");

        for (int i = 0; i < country.Length; i++) {
            if (country[i] == this.gameObject) {
                this.id = i;
                Debug.Log("" + this.id + " " + this.name);
                break;
            }
        }
    }

    void Update() {

    }
}
