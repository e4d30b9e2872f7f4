/*
 * Holds the name and title text fields that the credits code fills for each row.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsRow : MonoBehaviour
{
    public Text NameText;
    public Text TitleText;
}
