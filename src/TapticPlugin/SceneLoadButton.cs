/*
 * Makes a button load the scene named by sceneName when it is clicked. The listener is added in
 * OnEnable and removed in OnDisable, so repeated enable and disable cycles don't stack handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace TapticPlugin
{
    [RequireComponent(typeof(Button))]
    public class SceneLoadButton : MonoBehaviour
    {
        public string sceneName;

        void OnEnable()
        {
            Button button = GetComponent<Button>();
            button.onClick.AddListener(LoadScene);
        }

        void OnDisable()
        {
            Button button = GetComponent<Button>();
            button.onClick.RemoveListener(LoadScene);
        }

        void LoadScene()
        {
            SceneManager.LoadScene(sceneName);
        }
    }
}
