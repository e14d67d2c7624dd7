/*
 * Each frame, moves this holder toward the head point in mode 0. In mode 1 it moves toward a point
 * 0.6 units to the model's right, pulled in to 0.01 off any surface in between. It then applies
 * the pitch and yaw stored on input.
 */
using UnityEngine;

public class cameraHolder : MonoBehaviour
{
    public Transform character;
    public Transform headpos;
    public Transform modelHolder;
    public int mode;

    private Vector3 vel;
    private BoxCollider bc;
    private input _input;
    
    private Vector3 targetPosition;

    void Awake(){
        vel=Vector3.zero;
        bc=character.GetComponent<BoxCollider>();
        _input=character.GetComponent<input>();
    }

    // Update is called once per frame
    void Update()
    {
        if(mode==0){
            targetPosition=headpos.position;
        }else if(mode==1){
            Vector3 cameraPos=headpos.position;
            if(Physics.Raycast(cameraPos,modelHolder.right,out RaycastHit hit,0.6f)){
                targetPosition=hit.point+hit.normal*0.01f;
            }else{
                targetPosition=cameraPos+modelHolder.right*0.6f;
            }
        }
        // vel holds SmoothDamp's running velocity between frames; the 1/64 smooth time makes the
        // follow close to immediate.
        transform.position=Vector3.SmoothDamp(transform.position,targetPosition,ref vel,1f/64);
        transform.localRotation=Quaternion.Euler(_input.xRotation,_input.yRotation,0);

    }
}
