/*
 * Global access point for the score box, the main menu panel animator and a demo panel that F8
 * toggles. The instance getter returns the cached instance, falls back to the first GUIManager
 * found in the scene, and as a last resort creates a new GameObject holding one.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIManager : MonoBehaviour
{
    private bool panelVisible;
    public RectTransform scoreBox;
    public Animator menuPanel;
    public Animator demoPanel;

    private static GUIManager _instance;

    public static GUIManager instance
    {
        get
        {
            if (_instance == null)
            {
                // Unity's overloaded null check means a destroyed instance also triggers this
                // search.
                Object[] objs = FindObjectsOfType(typeof(GUIManager));

                if (objs != null && objs.Length > 0)
                    _instance = objs[0] as GUIManager;
            }
            if (_instance == null)
            {
                GameObject gameObj = new GameObject("GUIManager", typeof(GUIManager));
                _instance = gameObj.GetComponent<GUIManager>();
            }

            return _instance;
        }
    }

    // Use this for initialization
    void Start()
    {
        // The panel is activated first so its Animator can take the closed state right away.
        demoPanel.gameObject.SetActive(true);
        ShowDemoPanel(false);
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F8))
        {
            // The panel's current Open animator bool decides the next state, so each F8 press
            // flips it.
            ShowDemoPanel(!demoPanel.GetBool("Open"));
        }
    }

    public void ShowScoreBox(bool show)
    {
        scoreBox.gameObject.SetActive(show);
    }

    public void ShowMainMenu(bool show)
    {
        menuPanel.SetBool("Open", show);
    }

    private void ShowDemoPanel(bool show)
    {
        demoPanel.SetBool("Open", show);
    }

}
