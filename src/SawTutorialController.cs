/*
 * Walks the player through the saw tutorial by swapping guide arrows and text as tutorial events
 * arrive. OnEnable attaches the handlers only while the tutorial is unfinished. Each handler calls
 * Step with its own number and shows the next arrow, and TreeLogic reads the static currentStep to
 * decide when to raise NearTheTree. When a cut tree settles, HideTutorial stores completion in
 * PlayerPrefs, after which isTutorial returns false and Step does nothing.
 */
using UnityEngine;

public class SawTutorialController : MonoBehaviour {

    [Header("Arrows")]
    public GameObject arrowSwitchMode;
    public GameObject arrowCamera;
    public GameObject arrowJoiStick;
    public GameObject arrowSaw;
    public GameObject arrowReleseClamps;

    /// <summary>
    /// Static, so it is shared by every instance and read by TreeLogic. It is not reset when the
    /// tutorial finishes.
    /// </summary>
    public static int currentStep = 0;

    // Use this for initialization
    void Start () {
        HideAllArrows();
    }

    //спрятать стрелки
    private void HideAllArrows()
    {
        arrowSwitchMode.SetActive(false);
        arrowCamera.SetActive(false);
        arrowJoiStick.SetActive(false);
        arrowSaw.SetActive(false);
    }

    private void OnEnable()
    {
        if (isTutorial())
        {
            ActionsManager.NearTheTree += NearTheTree;
            ActionsManager.ChangeModeToWork += WorkingModeActivate;
            ActionsManager.ChangeCamera += CameraWasChanged;
            ActionsManager.TreeWasGrbbedInTutorialMode += TreeWasGrabed;
            ActionsManager.PlayerOnSawTutorialMode += PlayerUseSaw;
            ActionsManager.ClampsWasRelesed += TreeWasUnhooked;
            ActionsManager.TreeFallAfterCutting += HideTutorial;
        }
       
    }

    private void OnDisable()
    {
        // Detached whether or not the tutorial has been finished since enable.
        ActionsManager.NearTheTree -= NearTheTree;
        ActionsManager.ChangeModeToWork -= WorkingModeActivate;
        ActionsManager.ChangeCamera -= CameraWasChanged;
        ActionsManager.TreeWasGrbbedInTutorialMode -= TreeWasGrabed;
        ActionsManager.PlayerOnSawTutorialMode -= PlayerUseSaw;
        ActionsManager.ClampsWasRelesed -= TreeWasUnhooked;
        ActionsManager.TreeFallAfterCutting -= HideTutorial;
    }

    // машина рядом с деревом
    public void NearTheTree()
    {
        // Moving currentStep off 0 stops TreeLogic from raising NearTheTree every frame.
        Step(1);
        HideAllArrows();
        arrowSwitchMode.SetActive(true);

    }

    // режим операторной кабины активирован
    public void WorkingModeActivate()
    {
        Step(2);
        HideAllArrows();
        arrowCamera.SetActive(true);
    }

    // камера была изменена
    public void CameraWasChanged()
    {
        Step(3);
        HideAllArrows();
        arrowJoiStick.SetActive(true);
    }

    // Дерево схвачено
    public void TreeWasGrabed()
    {
        Step(4);
        HideAllArrows();
        arrowSaw.SetActive(true);
    }

    // пилим дерево
    public void PlayerUseSaw()
    {
        Step(5);
        HideAllArrows();
        arrowJoiStick.SetActive(true);
    }

    // Дерево распилено
    public void TreeWasUnhooked()
    {
        // Leaves no arrow shown; the step 6 text remains until HideTutorial clears it.
        Step(6);
        HideAllArrows();
    }

    public void HideTutorial(Transform tr)
    {
        // Writing 1 makes isTutorial false in later sessions as well, so OnEnable skips
        // subscribing next time.
        PlayerPrefs.SetInt("tutorial_saw", 1);
        HideAllArrows();
        GUIManager.Instance.tutorialText.text = string.Empty;
    }
    
    /// <summary>
    /// Если игрок не проходил то вернет ИСТИНУ
    /// </summary>
    /// <returns>Если игрок не проходил то вернет ИСТИНУ</returns>
    public static bool isTutorial()
    {
        // Returns true when the tutorial_saw key is absent or holds any value other than 1.
        if (PlayerPrefs.HasKey("tutorial_saw"))
        {
            if (PlayerPrefs.GetInt("tutorial_saw") == 1) // проходил
            {
                return false;
            }
            else return true;
        }
        else
        {
            return true;
        }
    }

    public static void Step(int stepNumber)
    {
        if (isTutorial())
        {
            // проверяем сколько текстов, и их количество должно быть = 7
            if(TextManager.Instance.sawTutorialText.Length == 7)
            {
                // currentStep changes only when the text array passes the check.
                currentStep = stepNumber;
                // The text index equals the step number: Step(3) shows sawTutorialText[3], and the
                // handlers here use numbers 1 to 6.
                GUIManager.Instance.tutorialText.text = TextManager.Instance.sawTutorialText[stepNumber];
            }
            else    
            {
            Debug.Log("Incorrect setuped tutorial for saw!!");
            }
        }
    }

}
