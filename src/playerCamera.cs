/*
 * Turns mouse deltas from input into yaw and pitch, stored back on input, and rotates the model
 * holder by the yaw alone. It places the camera at the holder ch in first person, or up to one
 * unit behind it in third person. In third person the camera stops short of any wall in between.
 * setMode swaps culling masks so the Self layer is hidden only in first person.
 */
using UnityEngine;

public class playerCamera : MonoBehaviour
{
    public float sensX;
    public float sensY;

    public Transform character;
    public Transform modelHolder;
    public Transform ch;
    public int mode;
    private input _input;
    private Camera c;
    private int firstPersonMask;
    private int thirdPersonMask;
    void Awake(){
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        _input=character.GetComponent<input>();
        c=GetComponent<Camera>();
        // The first-person mask hides the Self layer; the third-person mask keeps the full one.
        firstPersonMask=c.cullingMask;
        thirdPersonMask=c.cullingMask;
        int self_layer=1<<LayerMask.NameToLayer("Self");
        firstPersonMask&=~self_layer;
        c.cullingMask=firstPersonMask;
    }

    // Update is called once per frame
    void Update()
    {
        float mouseX=_input.mx;
        float mouseY=_input.my;
        
        // The modulo keeps yaw between -360 and 360 without changing the angle it stands for.
        _input.yRotation=(_input.yRotation+mouseX*sensX)%360;
        // Subtracting makes upward mouse motion look up. Pitch is clamped after the modulo, so it
        // stays within plus or minus 90 degrees.
        _input.xRotation=(_input.xRotation-mouseY*sensY)%360;
        _input.xRotation=Mathf.Clamp(_input.xRotation,-90f,90f);
        if(mode==0){
            // First person snaps straight to the holder each frame.
            transform.position=ch.position;
        }else if(mode==1){
            // Casts one unit backward. On a hit, the target sits 0.01 off the surface, and the
            // camera closes about a sixth of the gap per frame at 60 frames per second.
            if(Physics.Raycast(ch.position,-ch.forward,out RaycastHit hit,1f)){
                Vector3 cameraPos=hit.point+hit.normal*0.01f;
                transform.position=Vector3.Lerp(transform.position,cameraPos,Time.deltaTime*10);
            }else{
                transform.position=Vector3.Lerp(transform.position,ch.position-ch.forward,Time.deltaTime*10);
            }
        }
        modelHolder.rotation=Quaternion.Euler(0,_input.yRotation,0);
    }
    public void setMode(int n){
        mode=n;
        if(mode==0){
            c.cullingMask=firstPersonMask;
        }else if(mode==1){
            c.cullingMask=thirdPersonMask;
        }
        
    }

}
