/*
 * Runs a menu of sliding pages and an animated background panel. Start caches the pages, buttons
 * and panel positions. Update then drives three eases each frame: the page swap requested through
 * ChangeSl, the panel opened by ChangeBgShow, and a one-time scroll of the "autoscroll" element
 * back to its starting height. The first page's spot is where a page is shown and the second
 * page's spot is where a page is parked, so the pages must sit there when the scene loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ChangeSlider : MonoBehaviour {

    /// <summary>
    /// Static, so it keeps its value across scene loads and the intro scroll runs only until Update
    /// first clears it.
    /// </summary>
    private static bool first_start = true;

    private GameObject[] go;
    private GameObject[] button;

    private GameObject[] list;

    public Sprite[] img = new Sprite[5]; //Массив для картинок

    /// <summary>
    /// Filled in Start with each button's own sprite, indexed like img, so buttons that are not
    /// selected can get their sprite back.
    /// </summary>
    private Sprite[] bimg = new Sprite[5]; //Массив для картинок из объекта

    /// <summary>
    /// start is where the shown page sits and outs is where a page moves away to. Both are read in
    /// Start from pages 1 and 2.
    /// </summary>
    private Vector3 start;
    private Vector3 outs;

    /// <summary>
    /// id is the index of the page on screen, and ids is the target of the swap in progress.
    /// </summary>
    private int id;

    private int ids;

    /// <summary>
    /// active is set by ChangeSl and cleared when the second phase ends. ChangeBgShow does nothing
    /// while it is set.
    /// </summary>
    private bool active;

    private bool trigger;

    /// <summary>
    /// Lerp factor per second. At 60 fps, 7 gives 7/60 ≈ 0.117, so a page covers about 12% of its
    /// remaining gap each frame.
    /// </summary>
    public float smoothTime = 7f;

    private float first;

    private string btn = "menu-btn-";

    // Use this for initialization
    void AutoScrollUp() {
        // Moves the autoscroll element to the y of the last "hair"-tagged object so that Update
        // can ease it back to first. At least one such object is expected.
        if (first_start) {
            RectTransform item = GameObject.Find("autoscroll").GetComponent<RectTransform>();
            first = item.anchoredPosition.y;

            GameObject[] hair = GameObject.FindGameObjectsWithTag("hair");

            RectTransform r_hair = hair[hair.Length - 1].GetComponent<RectTransform>();
            item.anchoredPosition = new Vector2(item.anchoredPosition.x, r_hair.anchoredPosition.y);

        }
    }


    void Start() {

        // The three panels and the background object. Their positions are recorded here as the
        // home spots BgShowAnimation returns them to.
        left1 = GameObject.Find("Group");
        right1 = GameObject.Find("System");
        right2 = GameObject.Find("Buttom");
        bg = GameObject.Find("ChangeBG");
        changebg = bg.transform.position;

        left1pos = left1.transform.position;
        right1pos = right1.transform.position;
        right2pos = right2.transform.position;

        AutoScrollUp();

        go = GameObject.FindGameObjectsWithTag("Slider");
        // list and go are the same array, so the loop reorders the tagged pages in place. Entry m
        // becomes the object named List-(m+1), whatever order the tag search returned.
        list = go;
        if (go.Length >= 1) {

            for (int m = 0; m < go.Length; m++) {
                list[m] = GameObject.Find("List-" + (m + 1));
            }

            id = 0;
            // With a single page, outs stays the zero vector.
            start = list[id].transform.position;

            if (list.Length >= 2) {
                outs = list[id + 1].transform.position;
            }

        } else {
            start = new Vector3(0, 0, 0);
        }

        button = GameObject.FindGameObjectsWithTag("Button");

        //Установка первых спрайтов для объектов

        for (int n = 0; n < button.Length; n++) {
            // Every button needs a sprite in img at its index. A missing one logs an error and
            // ends Start, and button 1 then gets no highlight.
            if (img[n] == null) {
                Debug.logger.LogError("ERROR", "Слетели спрайты id = " + n + " не найден!, смотри Main Camera");
                return;
            }
            // Buttons are found by name: menu-btn-1 is index 0.
            GameObject tmp = GameObject.Find(btn + "" + (n + 1));
            bimg[n] = tmp.GetComponent<Button>().image.sprite;
        }

        GameObject start_tmp = GameObject.Find(btn + "" + 1);
        start_tmp.GetComponent<Button>().image.sprite = img[id]; // Установка первой картинки

    }

    /// <summary>
    /// Starts a page swap to page ids. It is ignored while a swap is already past its first half
    /// (trigger) or when that page is already shown.
    /// </summary>
    public void ChangeSl(int ids) { /* Функция смена спрайта*/
        
        // ids must be a valid page index. For example, with 3 pages, ids 3 logs an error and
        // returns.
        if (go.Length < ids + 1) {
            Debug.logger.LogError("ERROR", "Слайдер с id = " + ids + " не найден!");
            return;
        }
        // A call made during the first phase, while trigger is still false, replaces the target
        // page.
        if (this.id != ids && this.trigger == false) {
            this.active = true;

            this.ids = ids;

            foreach (GameObject obj in button) {
                // The button index comes from its name, so "menu-btn-3" becomes 2.
                int tmp = int.Parse(obj.name.Replace(btn, "")) - 1;
                if (tmp == ids) {
                    obj.GetComponent<Button>().image.sprite = img[ids];
                } else {
                    obj.GetComponent<Button>().image.sprite = bimg[tmp];
                }
            }

        }
    }

    /// <summary>
    /// Two-phase swap: first the current page eases to outs, then the target eases to start. trigger
    /// marks the second phase.
    /// </summary>
    void AnimationChange() {
        if (this.active) {
            // Positions are read before this frame's move, so the 0.1 arrival checks use last
            // frame's place.
            Vector3 ls = list[id].transform.position;
            Vector3 lss = list[ids].transform.position;

            if (!this.trigger) {
                // Lerp takes a fixed fraction of the remaining gap, so the page slows down as it
                // nears outs. The 0.1 tolerance is what ends the phase.
                float shift = Mathf.Lerp(ls.x, outs.x, Time.deltaTime * smoothTime);
                list[id].transform.position = new Vector3(shift, ls.y, ls.z);
                if (Math.Abs(ls.x - outs.x) <= 0.1f) {
                    this.trigger = true;
                }
            }

            // This is not an else, so the frame that sets trigger also starts moving the target
            // page.
            if (this.trigger) {
                float shift2 = Mathf.Lerp(lss.x, start.x, Time.deltaTime * smoothTime);
                list[ids].transform.position = new Vector3(shift2, lss.y, lss.z);
                if (Math.Abs(lss.x - start.x) <= 0.1f) {
                    this.trigger = false;
                    id = ids;
                    active = false;
                }
            }
        }
    }

    // Update is called once per frame
    void Update() {
        AnimationChange();
        BgShowAnimation();
        if (first_start) {
            RectTransform item = GameObject.Find("autoscroll").GetComponent<RectTransform>();

            // Eases from the hair height back to first at factor 3 per second, and stops once
            // within 10 units.
            float shift = Mathf.Lerp(item.anchoredPosition.y, first, Time.deltaTime * 3f);
            Vector2 itempos = new Vector2(item.anchoredPosition.x, shift);
            item.anchoredPosition = itempos;
            if (Math.Abs(item.anchoredPosition.y - first) <= 10) {
                first_start = false;
            }

        }

    }

    public void BackMainMenu() {
        // Hands off to EventButton on bg_script, which shows an interstitial if one is loaded and
        // then loads the Main Menu scene.
        GameObject tmp = GameObject.Find("bg_script");
        tmp.GetComponent<EventButton>().BackMainMenu();
    }


    // ANIMATION BG CHANGE
    private GameObject left1;

    private GameObject right1;

    private GameObject right2;

    private GameObject bg;

    private Vector2 changebg;

    private Vector2 left1pos;

    private Vector2 right2pos;

    private Vector2 right1pos;

    /// <summary>
    /// Set by ChangeBgShow and cleared by a mouse release on the left side.
    /// </summary>
    private bool showbg;

    public void ChangeBgShow() {
        if (!active) {
            showbg = true;
        }
    }


    private void BgShowAnimation() {

        // A release at world x below 9 closes the panel.
        if (showbg && Input.GetMouseButtonUp(0)) {
            if (Camera.main.ScreenToWorldPoint(Input.mousePosition).x < 9) {
                showbg = false;
            }
        }


        if (this.showbg) {
            float shift;

            // Opening has two steps. First the panels converge on changebg's x, with left1 heading
            // for outs.x minus 3, until right2 is within 1 unit. Then bg slides toward 10 units
            // left of changebg.
            if (Math.Abs(this.right2.transform.position.x - changebg.x) >= 1) {
                shift = Mathf.Lerp(left1.transform.position.x, this.outs.x - 3, Time.deltaTime * 5);
                left1.transform.position = new Vector2(shift, left1.transform.position.y);

                shift = Mathf.Lerp(right1.transform.position.x, changebg.x, Time.deltaTime * 5);
                right1.transform.position = new Vector2(shift, right1.transform.position.y);

                shift = Mathf.Lerp(right2.transform.position.x, changebg.x, Time.deltaTime * 5);
                right2.transform.position = new Vector2(shift, right2.transform.position.y);
            } else {
                shift = Mathf.Lerp(bg.transform.position.x, changebg.x - 10f, Time.deltaTime * 5);
                bg.transform.position = new Vector2(shift, bg.transform.position.y);

                Debug.Log(bg.transform.position.x);

            }
        } else {
            // Closing reverses the order. bg returns to within 0.1 of changebg's x first, then the
            // panels head back to their recorded x. This runs each frame while right2 is not
            // exactly at its home x.
            if (right2.transform.position.x != right2pos.x) {
                float shift;

                if (Math.Abs(bg.transform.position.x - changebg.x) >= 0.1) {
                    shift = Mathf.Lerp(bg.transform.position.x, changebg.x, Time.deltaTime * 5);
                    bg.transform.position = new Vector2(shift, bg.transform.position.y);
                } else {
                    shift = Mathf.Lerp(left1.transform.position.x, left1pos.x, Time.deltaTime * 5);
                    left1.transform.position = new Vector2(shift, left1.transform.position.y);
                    shift = Mathf.Lerp(this.right1.transform.position.x, this.right1pos.x, Time.deltaTime * 5);
                    right1.transform.position = new Vector2(shift, right1.transform.position.y);
                    shift = Mathf.Lerp(this.right2.transform.position.x, this.right2pos.x, Time.deltaTime * 5);
                    right2.transform.position = new Vector2(shift, right2.transform.position.y);
                }



            }

        }



    }
}
