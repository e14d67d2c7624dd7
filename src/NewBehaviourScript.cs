using UnityEngine;

public class NewBehaviourScript : MonoBehaviour
{
    // Start is called before the first frame update
    cameraHolder ch;
    playerCamera pc;
    void Start()
    {
        ch=GetComponent<cameraHolder>();
        pc=transform.GetChild(0).GetComponent<playerCamera>();
    }

    // Update is called once per frame
    void Update()
    {
        // F5 toggles both the camera and its holder between modes 0 and 1; each is stepped
        // separately, so they only stay matched if they start equal.
        if(Input.GetKeyDown(KeyCode.F5)){
            pc.setMode((pc.mode+1)%2);
            ch.mode=(ch.mode+1)%2;
        }
    }
}
