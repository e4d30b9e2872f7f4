using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// All in one solution for credit roll. If you want it to do something at the end then have OnCreditsFinish set to something;
/// either way it deactivates the credits at the end. Begin auto scrolling with the public auto scrolling bool
public class Credits : MonoBehaviour
{
    [Tooltip("The text file containing all credits")]
    public TextAsset CreditsTextFile;

    [Tooltip("The speed at which credits will automatically scroll")]
    public float AutoScrollSpeed = 50;

    [Tooltip("The prefab containing a single row in the credits.")]
    public GameObject CreditsRowPrefab;

    [Tooltip("The prefab containing a header row.")]
    public GameObject HeaderRowPrefab;

    [Tooltip("The scroll rect used for credits.")]
    public ScrollRect CreditsScrollbar;

    [Tooltip("Event called when credits finish.")]
    public UnityEngine.Events.UnityEvent OnCreditsFinish;

    [Tooltip("The transform that contains the credits content.")]
    public RectTransform ContentTransform;

    [Tooltip("The delay after the end of the credits before it automatically hides.")]
    public float HideDelay = 2f;

    /// <summary>
    /// A single "=" pair marks a header; the name pattern is tested first because "==x==" would
    /// also match this one.
    /// </summary>
    private readonly Regex headerRegex = new Regex("=(.+?)=");
    private readonly Regex nameRegex = new Regex("==(.+?)==");

    private bool autoScrollActive = true;
    private bool panelHidden;

    public void Start()
    {
        ProcessCreditsText(CreditsTextFile.text);
        // The layout is rebuilt right away so the scroll rect knows the full content height before
        // scrolling starts.
        UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(transform as RectTransform);
        CreditsScrollbar.StopMovement();
        panelHidden = false;
        // Starts the credits at the top of the content.
        ContentTransform.anchoredPosition = new Vector2(0, 0);
    }

    private void Update()
    {
        if (panelHidden)
            return;

        
        // Moves the content up by AutoScrollSpeed units per second; for example, at 50 and 60
        // frames per second that is about 0.83 units a frame.
        if (autoScrollActive)
        {
            // Reaching the bottom starts the hide delay once; the flag stops Update until the
            // delay has passed.
            if (CreditsScrollbar.verticalNormalizedPosition <= 0)
            {
                StartCoroutine(HidePanelDelay());
                panelHidden = true;
                return;
            }

            ContentTransform.anchoredPosition = new Vector2(0, ContentTransform.anchoredPosition.y + Time.deltaTime * AutoScrollSpeed);
        }
    }

    /// <summary>
    /// Allows for enabling and disabling the characters scrolling up on the screen
    /// </summary>
    /// <param name="active">Enable/disable scroll</param>
    public void ChangeScrollActive(bool active)
    {
        autoScrollActive = active;
    }

    /// <summary>
    /// After the delay, scrolling is allowed again; if the view is still at the bottom, the finish
    /// event fires and the credits are deactivated.
    /// </summary>
    IEnumerator HidePanelDelay()
    {
        yield return new WaitForSeconds(HideDelay);

        panelHidden = false;
        
        // If the view was scrolled back up during the delay, the event is skipped and auto scroll
        // goes on.
        if (CreditsScrollbar.verticalNormalizedPosition <= 0)
        {
            OnCreditsFinish.Invoke();
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Creates a row with a single name
    /// </summary>
    /// <param name="name">Name to print</param>
    /// <returns>CreditsRow object</returns>
    private CreditsRow CreateRow(string name)
    {
        var obj = GameObject.Instantiate(CreditsRowPrefab, ContentTransform);
        var row = obj.GetComponent<CreditsRow>();
        row.NameText.text = name.Trim();
        row.TitleText.text = string.Empty;
        return row;
    }

    /// <summary>
    /// Processes the credits text. Assumes that any text with double "==" has all text in between as name
    /// Assumes that a single "=" has all text in between as Header
    /// Assumes all other text is the title given to the nearest name/header above it (Not searching for 2 names or header without title)
    /// </summary>
    /// <param name="credits">full credits text</param>
    private void ProcessCreditsText(string credits)
    {
        CreditsRow addRow = null;
        foreach (string line in credits.Split('\n'))
        {
            var currentLine = line.Trim();
            if (string.IsNullOrEmpty(currentLine))
                continue;

            if (nameRegex.IsMatch(currentLine))
            {
                var nameMatch = nameRegex.Match(currentLine);
                var name = nameMatch.Groups[1].Value.Trim();
                addRow = CreateRow(name);
            }
            else if (headerRegex.IsMatch(currentLine))
            {
                var headerMatch = headerRegex.Match(currentLine);
                var name = headerMatch.Groups[1].Value.Trim();
                var obj = GameObject.Instantiate(HeaderRowPrefab, ContentTransform);
                var row = obj.GetComponent<CreditsRow>();
                row.NameText.text = name.Trim();
                addRow = null;
            }
            else if (addRow == null)
            {
                Debug.LogWarning("<color=magenta>Row found without any attached name: " + currentLine + "</color>");
            }
            else
            {
                addRow.TitleText.text += "\r\n" + currentLine;
                addRow.TitleText.text = addRow.TitleText.text.Trim();
            }
        }
    }
}
