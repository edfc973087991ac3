using UnityEngine;
using System.Collections;

using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class EventButton : MonoBehaviour {

    public Camera MainCamera;
    InterstitialAd interstitial;




    /// <summary>
    /// The delay only holds the coroutine, so RequestInterstitial in Start runs without waiting.
    /// </summary>
    IEnumerator Wait() { //Задержка в начале для правильной загрузки
        yield return new WaitForSeconds(0.1f);
    }

    void Start() {
        StartCoroutine(Wait());

        RequestInterstitial();
    }

    // Update is called once per frame
    void Update() {
        if (Application.platform == RuntimePlatform.Android) {
            if (Input.GetKeyDown(KeyCode.Escape)) {
                BackMainMenu();
            }       //end KeyCode
        }   //end Android
    }   //end Update

    /// <summary>
    /// The ad is shown and the menu scene loads at once, without waiting for the ad to close.
    /// </summary>
    public void BackMainMenu() {//Нажатие на кнопку(Выход в меню)
        if (interstitial.IsLoaded()) {
            interstitial.Show();
        } else {
            print("Interstitial is not ready yet");
        }

        SceneManager.LoadScene("Main Menu");
    }


    private void RequestInterstitial() {
        string adUnitId = "YOUR_AD_UNIT_ID";

        // Create an interstitial.
        interstitial = new InterstitialAd(adUnitId);

        // Load an interstitial ad.
        AdRequest request = new AdRequest.Builder()
            .Build();
        interstitial.LoadAd(request);
    }


}
