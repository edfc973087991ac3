using UnityEngine;
using UnityEngine.SceneManagement;



public class LoadScene : MonoBehaviour {

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        // Android Back closes the app from this scene.
        if (Application.platform == RuntimePlatform.Android) {
            if (Input.GetKeyDown(KeyCode.Escape)) {
                Application.Quit();
            }
        }
    }

    public void LoadLevel(string name) {
        SceneManager.LoadScene(name);
    }


}
