// Stand-in for NGUI's UILabel: holds the label's text.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}
