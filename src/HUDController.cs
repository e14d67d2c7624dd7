/*
 * Finds a text element under the scene's Canvas at start, then writes each speed it is given into
 * that text with two decimals.
 */
using UnityEngine;
using TMPro;

public class HUDController : MonoBehaviour
{
    public TMP_Text speedText;

    private GameObject canvas;
    // Start is called before the first frame update
    void Start()
    {
        canvas=GameObject.Find("Canvas");
        speedText=canvas.transform.Find("speed_text").GetComponent<TMP_Text>();
    }

    public void UpdateSpeedText(float speed)
    {
        speedText.text=speed.ToString("F2");
    }
}
