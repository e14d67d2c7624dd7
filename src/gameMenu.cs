/*
 * Shows or hides the menu object it sits on, frees or locks the cursor to match, and keeps menuing
 * as the flag that other scripts check.
 */
using UnityEngine;

public class gameMenu: MonoBehaviour
{
    public bool menuing;
    
    void Start()
    {
        transform.gameObject.SetActive(false);
        menuing = false;
    }

    public void openGameMenu(){
        transform.gameObject.SetActive(true);
    
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;        
        menuing = true;
    }

    public void resume(){
        transform.gameObject.SetActive(false);

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        menuing = false;
    }

    public void quit(){
        // Application.Quit has no effect while running inside the Unity editor.
        Application.Quit();
    }

}
