/*
 * Keeps a stack of saved positions. Key 1 saves the current position while grounded, and key 2
 * returns to the latest save from anywhere. Key 3, while grounded, discards the latest save unless
 * it is the only one, then returns to the save below. All keys are ignored while the menu is open.
 */
using System.Collections.Generic;
using UnityEngine;

public class kz_control : MonoBehaviour
{
    public playerController_SinglePlayer playerController;
    PlayerMovement pm;
    Rigidbody rb;
    public bool key1;
    public bool key2;
    public bool key3;
    Stack<Vector3> positionStack;

    private void Awake()
    {
        key1=false;
        key2=false;
        key3=false;
        positionStack=new Stack<Vector3>();
        pm=transform.GetComponent<PlayerMovement>();
        rb=transform.GetComponent<Rigidbody>();
        

    }
    public void ResetKeyInput(){
        key1=false;
        key2=false;
        key3=false;
    }
    public void Update(){
        if(playerController._gamemenu.menuing){
            return;
        }

        if(Input.GetKeyDown(KeyCode.Alpha2)){
            key2=true;
            if(positionStack.Count>0){
                // Pop then push reads the top without removing it, so the same point can be
                // returned to again and again.
                Vector3 pos=positionStack.Pop();
                transform.position=pos;
                rb.position=pos;
                positionStack.Push(pos);
            }
        }
        // Returning here also skips ResetKeyInput, so key2 set above stays true until a grounded
        // frame.
        if(!pm.isGrounded)
            return;
        if(Input.GetKeyDown(KeyCode.Alpha1)){
            key1=true;
            positionStack.Push(transform.position);
        }
        if(Input.GetKeyDown(KeyCode.Alpha3)){
            key3=true;
            // Example: with saves A, B, C, C is dropped and the player moves to B, which stays
            // saved. With only A, nothing is dropped and the player moves to A.
            if(positionStack.Count>1){
                positionStack.Pop();
            }
            if(positionStack.Count>0){
                Vector3 pos=positionStack.Pop();
                transform.position=pos;
                rb.position=pos;
                positionStack.Push(pos);
                
            }
        }
        ResetKeyInput();
    }
}
