/*
 * Eases the Animator's x and z blend values toward the current input, and makes this model trail
 * its parent holder's position.
 */
using UnityEngine;

public class animationController : MonoBehaviour
{
    private Animator anim;
    private Transform modelHolder;
    public PlayerMovement pm;
    void Start()
    {
        anim=GetComponent<Animator>();
        modelHolder=transform.parent;
        
    }
    public void UpdateAnimation(input _input){
        
        float t=0.25f;
        float x=anim.GetFloat("x");
        float z=anim.GetFloat("z");
        // Each call closes a quarter of the gap, so from 0 toward 1 the value goes 0.25, then
        // 0.4375.
        float X=Mathf.Lerp(x,_input.xi,t);
        float Z=Mathf.Lerp(z,_input.zi,t);
        anim.SetFloat("z", Z);
        anim.SetFloat("x", X);
    }
    void Update(){
        // Closes 1/64 of the gap each rendered frame, so how far it lags depends on frame rate.
        transform.position=Vector3.Lerp(transform.position,modelHolder.position,1f/64);
    }
}
