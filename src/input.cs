using UnityEngine;

/// <summary>
/// Per-frame key state written in Update and consumed by playerController_SinglePlayer in
/// FixedUpdate.
/// </summary>
public class input : MonoBehaviour
{
    public playerController_SinglePlayer playerController;
    

    public float xi;
    public float zi;
    public float mx;
    public float my;
    public float xRotation;
    public float yRotation;
    public bool esc;
    public bool ji;
    public bool di;
    public bool ei;
    public bool attack1;
    public bool attack2;
    private void Awake()
    {
        playerController=transform.parent.GetComponent<playerController_SinglePlayer>();
        xi=0;
        zi=0;
        mx=0;
        my=0;
        esc=false;
        ji=false;
        di=false;
        ei=false;
        attack1=false;
        attack2=false;

    }
    /// <summary>
    /// Clears one-shot and mouse input after each physics step; xi, zi, ei and di are left alone
    /// because they are held-key states, so every physics step of a frame moves with them.
    /// </summary>
    public void ResetKeyInput1(){
        mx=0;
        my=0;
        ji=false;
        esc=false;
        attack1=false;
        attack2=false;
    }
    /// <summary>
    /// Same as ResetKeyInput1 but also clears xi, zi and ei, used while the menu is open.
    /// </summary>
    public void ResetKeyInput2(){
        xi=0;
        zi=0;
        mx=0;
        my=0;
        ji=false;
        esc=false;
        ei=false;
        attack1=false;
        attack2=false;
    }
    public void Update(){
        // While the menu is open only Escape is sampled, so it closes the menu as well.
        if(Input.GetKeyDown(KeyCode.Escape)){
            esc=true;
        }
        if(playerController._gamemenu.menuing){
            // Releasing crouch is still sampled, so crouch does not stick after the menu.
            if(Input.GetKeyUp(KeyCode.LeftControl)){
                di=false;
            }
            return;
        }
	mx=Input.GetAxisRaw("Mouse X");
        my=Input.GetAxisRaw("Mouse Y");
	attack1=Input.GetKey(KeyCode.Mouse0);
	attack2=Input.GetKey(KeyCode.Mouse1);
        // Opposite keys cancel to 0, so xi and zi are always -1, 0 or 1.
        if(Input.GetKey(KeyCode.A)){
            if(Input.GetKey(KeyCode.D)){
                xi=0;
            }else{
                xi=-1;
            }
        }else if(Input.GetKey(KeyCode.D)){
                xi=1;
        }else{
                xi=0;
        }
        if(Input.GetKey(KeyCode.W)){
                    if(Input.GetKey(KeyCode.S)){
                        zi=0;
                    }else{
                        zi=1;
                    }
        }else if(Input.GetKey(KeyCode.S)){
            zi=-1;
        }else{
            zi=0;
        }

        // ji latches true and is only cleared by a reset after a physics step, so a press between
        // fixed steps is not lost.
        if(Input.GetKeyDown(KeyCode.Space)){
            ji=true;
        }
        if(Input.GetKeyDown(KeyCode.LeftControl)){
            di=true;
        }
        if(Input.GetKeyUp(KeyCode.LeftControl)){
            di=false;
        }
        // Scrolling down also triggers a jump.
        if(Input.GetAxisRaw("Mouse ScrollWheel")<0){
            ji=true;
        }
        if(Input.GetKeyDown(KeyCode.E)){
            ei=true;
        }
        if(Input.GetKeyUp(KeyCode.E)){
            ei=false;
        }
    }
}
