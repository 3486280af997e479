/*
 * Moves and scales menu, level-selection and game-area objects at runtime to fit the device
 * screen. CheckResolution picks at most one layout routine, first by the main camera's pixel width
 * and then by its aspect ratio, and starts it on this component. Each layout routine makes all its
 * changes before its first yield, so they apply as soon as it is started. Screens that match no
 * case keep the transforms set up in the scene.
 */
using System.Collections;
using UnityEngine;

public class ResolutionManager : MonoBehaviour
{
    public GameObject mainMenuButtons;
    public GameObject[] backButtons;
    public GameObject levelSelectionPanel;
    public GameObject scrollableArea;
    public GameObject gameArea;

    public GameObject aboutStuff;
    public GameObject btnSounds;
    public GameObject btnMusic;
    public GameObject btnLanguage;
    public GameObject btnAbout;

	public IEnumerator CheckResolution()
	{
        //mobile
        int deviceScreenWidth = Camera.main.pixelWidth;
        // Width is tested before aspect, so any screen narrower than 480 pixels gets a pixel-based
        // layout whatever its aspect. For example, 300 px gets the 240px layout and 400 px gets
        // the 320px layout. Only wider screens reach the aspect checks.
        if (deviceScreenWidth < 320)
        {
            StartCoroutine(SetObjectsFor240px());
        }
        else if(deviceScreenWidth < 480)
        {
            StartCoroutine(SetObjectsFor320px());
        }
        //tablet
        else if (Camera.main.aspect > 0.7f && Camera.main.aspect < 0.8f)
        {
            StartCoroutine(SetObjectsFor3to4());
        }
        else if (Camera.main.aspect > 0.6f && Camera.main.aspect < 0.7f)
        {
            StartCoroutine(SetObjectsFor10to16());
        }

        yield return null;
	}

    //STANDARD. PADS
    private IEnumerator SetObjectsFor3to4()
    {
        mainMenuButtons.transform.localPosition = new Vector3(0f, 0f, 0f);
        // backButtons needs at least four entries. Every layout gives all four the same x and y,
        // and places the third at z = -2 while the others stay at 0.
        backButtons[0].transform.localPosition = new Vector3(4.35f, -6.35f, 0);
        backButtons[1].transform.localPosition = new Vector3(4.35f, -6.35f, 0);
        backButtons[2].transform.localPosition = new Vector3(4.35f, -6.35f, -2);
        backButtons[3].transform.localPosition = new Vector3(4.35f, -6.35f, 0);
        aboutStuff.transform.localScale = Vector3.one * 0.85f;

        levelSelectionPanel.transform.localPosition = new Vector3(0, 5, -1);
        scrollableArea.transform.localPosition = new Vector3(-5f, 3.5f, -0.25f);
        // Only the visible length changes in this layout. The 240px and 320px layouts also set the
        // scroll area's BoxCollider center and size alongside the visible length.
        scrollableArea.GetComponent<tk2dUIScrollableArea>().VisibleAreaLength = 8f;

        gameArea.transform.localScale = Vector3.one * 0.65f;

        btnSounds.transform.localPosition = new Vector3(0, 5, 0);
        btnMusic.transform.localPosition = new Vector3(0, 2, 0);
        btnLanguage.transform.localPosition = new Vector3(0, -1, 0);
        btnAbout.transform.localPosition = new Vector3(0, -4, 0);

        yield return null;
    }

    private IEnumerator SetObjectsFor10to16()
    {
        // This layout moves only the back buttons and scales the about group. The main menu, level
        // panel, game area and option buttons keep their scene values.
        backButtons[0].transform.localPosition = new Vector3(3.5f, -7f, 0);
        backButtons[1].transform.localPosition = new Vector3(3.5f, -7f, 0);
        backButtons[2].transform.localPosition = new Vector3(3.5f, -7f, -2);
        backButtons[3].transform.localPosition = new Vector3(3.5f, -7f, 0);

        aboutStuff.transform.localScale = Vector3.one * 0.9f;
        yield return null;
    }

    private IEnumerator SetObjectsFor240px()
    {
        mainMenuButtons.transform.localPosition = new Vector3(0f, -0.3f, 0f);
        backButtons[0].transform.localPosition = new Vector3(4.35f, -6.35f, 0);
        backButtons[1].transform.localPosition = new Vector3(4.35f, -6.35f, 0);
        backButtons[2].transform.localPosition = new Vector3(4.35f, -6.35f, -2);
        backButtons[3].transform.localPosition = new Vector3(4.35f, -6.35f, 0);
        aboutStuff.transform.localScale = Vector3.one * 0.8f;

        levelSelectionPanel.transform.localPosition = new Vector3(0, 5.5f, -1);
        scrollableArea.transform.localPosition = new Vector3(-5f, 2.5f, -0.25f);
        // The BoxCollider and the tk2dUIScrollableArea are both read from the scroll-area object
        // itself, so that object must have both components.
        scrollableArea.GetComponent<BoxCollider>().center = new Vector3(5f, -4f, 0f);
        scrollableArea.GetComponent<BoxCollider>().size = new Vector3(10f, 11f, 1f);
        scrollableArea.GetComponent<tk2dUIScrollableArea>().VisibleAreaLength = 9f;

        gameArea.transform.localScale = Vector3.one * 0.7f;

        btnSounds.transform.localPosition = new Vector3(0, 5, 0);
        btnMusic.transform.localPosition = new Vector3(0, 2, 0);
        btnLanguage.transform.localPosition = new Vector3(0, -1, 0);
        btnAbout.transform.localPosition = new Vector3(0, -4, 0);

        yield return null;
    }

    private IEnumerator SetObjectsFor320px()
    {
        mainMenuButtons.transform.localPosition = new Vector3(0f, -0.5f, 0f);
        backButtons[0].transform.localPosition = new Vector3(3.5f, -6.75f, 0);
        backButtons[1].transform.localPosition = new Vector3(3.5f, -6.75f, 0);
        backButtons[2].transform.localPosition = new Vector3(3.5f, -6.75f, -2);
        backButtons[3].transform.localPosition = new Vector3(3.5f, -6.75f, 0);

        aboutStuff.transform.localScale = Vector3.one * 0.85f;

        levelSelectionPanel.transform.localPosition = new Vector3(0, 6.15f, -1);
        scrollableArea.transform.localPosition = new Vector3(-5f, 5f, -0.25f);
        scrollableArea.GetComponent<BoxCollider>().center = new Vector3(5f, -6.5f, 0f);
        scrollableArea.GetComponent<BoxCollider>().size = new Vector3(10f, 13f, 1f);
        scrollableArea.GetComponent<tk2dUIScrollableArea>().VisibleAreaLength = 10f;

        gameArea.transform.localScale = Vector3.one* 0.85f;

        btnSounds.transform.localPosition = new Vector3(0, 5.5f, 0);
        btnMusic.transform.localPosition = new Vector3(0, 2.5f, 0);
        btnLanguage.transform.localPosition = new Vector3(0, -0.5f, 0);
        btnAbout.transform.localPosition = new Vector3(0, -3.5f, 0);

        yield return null;
    }
}
