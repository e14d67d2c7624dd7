/*
 * Moves a Rigidbody player once per physics step by building a new velocity from an input object.
 * Move box-casts just under the collider to decide whether the player is grounded. On the ground
 * it runs crouching, friction, capped acceleration, slope projection and step-up. In the air it
 * runs instant crouching, hand-applied gravity and a small capped air acceleration. The helpers
 * share the field vel, which Move loads from rb.velocity before calling them and writes back
 * after, so they must only be called between those two steps.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    /// <summary>
    /// Below this speed, friction removes a fixed amount per step instead of an amount proportional
    /// to speed, so slow motion comes to a stop.
    /// </summary>
    private float stopSpeed=1.42875f;
    private Rigidbody rb;
    private BoxCollider bc;
    public float accelerate;
    public float jumpVel;
    public float friction;
    public float duckTime;
    /// <summary>
    /// Scales both friction and ground acceleration; crouching sets it to 1.5 and standing restores
    /// 1.
    /// </summary>
    public float ke=1;
    public float maxGroundSpeed;
    public float airAccelerate;
    
    public float maxSpeed;
    private Transform character;

    private Vector3 vel;
    private Vector3 wishDir;
    
    private float wishSpeed;
    private float accelSpeed;
    private float current_speed;
    private float add_speed;

    public bool isGrounded;
    private bool isLastGrounded;
    
    public bool isDucking;
    public bool isDucked;
    private float duckTimer;
    /// <summary>
    /// Ground speed cap: maxGroundSpeed when standing, a third of it while crouching.
    /// </summary>
    public float current_max_speed;

    private void Awake(){
        rb=GetComponent<Rigidbody>();
        bc=GetComponent<BoxCollider>();
        character=transform.GetChild(0);
        current_max_speed=maxGroundSpeed;
    }

    public void Move(input _input){
        RaycastHit hit=groundHit();
        Vector3 hitNormal=hit.normal;
        
        // Grounded only on surfaces within about 44.88 degrees of up; a missed cast reports
        // Vector3.left, which is 90 degrees off, so the player counts as airborne.
        isGrounded=Mathf.Abs(Vector3.Angle(hitNormal,Vector3.up))<45-0.12;

        // On the first airborne step after being grounded, vertical speed is zeroed, so walking
        // off a slope does not carry its climb or fall. A jump clears isLastGrounded first, so
        // this does not cancel the jump.
        if((!isGrounded)&&isLastGrounded){
            rb.velocity=new Vector3(rb.velocity.x,0,rb.velocity.z);
        }
        isLastGrounded=isGrounded;

        if(_input.ji){
            if(isGrounded){
                isLastGrounded=false;
                rb.velocity=new Vector3(rb.velocity.x,jumpVel,rb.velocity.z);
                // Snaps the body so the bottom of the box sits exactly on the ground point before
                // it takes off.
                rb.position=new Vector3(rb.position.x,hit.point.y+bc.size.y/2,rb.position.z);
                isGrounded=false;
            }
        }
        
        
        // Direction is relative to the character's facing and is normalized, so diagonals are not
        // faster; with no keys held it is the zero vector.
        wishDir=(_input.zi*character.forward+_input.xi*character.right).normalized;
        vel=rb.velocity;
        if(isGrounded){
            
            duckGround(_input.di);
            moveGround();
            adjustVelocityToSlope(hitNormal);
            stepUp();
        }else{
            duckAir(_input.di);
            moveAir();
        }
        rb.velocity=vel;
    }
    private Vector3 applyFriction(Vector3 vec){
        float speed=vec.magnitude;
        if(speed==0){
            return vec;
        }
        
        // Example with friction 4, ke 1 and a 0.02 s step: at speed 10 the drop is 10, giving 10 -
        // 0.02*10*4 = 9.2, a scale of 0.92. At speed 1 the drop is 1.42875, giving about 0.886.
        // The vertical part is scaled too.
        float drop=speed>stopSpeed?ke*speed:stopSpeed;
        float newspeed=speed-Time.fixedDeltaTime*drop*friction;
        if(newspeed<0){
            newspeed=0;
        }
        newspeed/=speed;
        vec.x*=newspeed;
        vec.y*=newspeed;
        vec.z*=newspeed;

        return vec;

    }
    
    private void moveGround(){
        vel=applyFriction(vel);
        
        // Only speed already along wishDir counts against the cap, so turning away from the
        // current motion lets new speed be added.
        current_speed=Vector3.Dot(vel,wishDir);
        wishSpeed=wishDir.magnitude*current_max_speed;

        add_speed=wishSpeed-current_speed;
        accelSpeed=ke*accelerate*Time.fixedDeltaTime*wishSpeed;
        // Example with cap 7, accelerate 10, ke 1 and a 0.02 s step: accelSpeed is 1.4, but at 6.5
        // along wishDir only 0.5 is added, which holds speed at the cap.
        if(accelSpeed>add_speed){
            accelSpeed=add_speed;
        }
        vel+=accelSpeed*wishDir;
        Debug.Log(getSpeed(vel));

    }
    private void duckGround(bool di){
        // The first step with crouch held only arms the timer. Later steps slow the player, and
        // once duckTime has passed the box is shrunk.
        if(di&&!isDucked){
            if(!isDucking){
                current_max_speed=maxGroundSpeed;
                duckTimer=0;
                isDucking=true;
            }else{
                duckTimer+=Time.fixedDeltaTime;
                current_max_speed=maxGroundSpeed/3;
                ke=1.5f;
                if(duckTimer>=duckTime){
                    // Example at height 2: the box shrinks to 1.5, the model drops 0.375, and the
                    // body drops 0.25. This keeps the box bottom on the ground, because the centre
                    // falls by half of the 0.5 removed.
                    bc.size+=bc.size.y/4*Vector3.down;
                    character.localPosition=bc.size.y/4*Vector3.down;
                    rb.position+=bc.size.y/6*Vector3.down;
                    isDucked=true;
                }
            }
        }
        if(isDucking&&!di){
            
            Vector3 standPos=rb.position+bc.size.y/6*Vector3.up;
            Vector3 halfSize=bc.size/2+bc.size.y/4*Vector3.down;
            Debug.Log("from "+rb.position+" with distance "+(bc.size.y*7/12)+" real y "+rb.position.y+" box size "+(bc.size.y/4));
            // The cast box is half as tall as the current box and travels 7/12 of its height
            // upward. At height 1.5 it sweeps up to 1.25 above the centre, which is where the
            // standing top would be. If anything is in the way, all crouch state is kept and the
            // next step tries again.
            if(Physics.BoxCast(rb.position,halfSize,Vector3.up,transform.rotation,bc.size.y*7/12)){
                return;
            }
            if(isDucked){
                rb.position=standPos;
                // Adds a third of the crouched height, so 1.5 grows back to 2.
                bc.size+=bc.size.y/3*Vector3.up;
                character.localPosition=Vector3.zero;
            }
            isDucking=false;
            isDucked=false;
            current_max_speed=maxGroundSpeed;
            ke=1;
        }

    }
    
    private void adjustVelocityToSlope(Vector3 normal){
        // Keeps velocity along the ground plane, so moving up or down a slope does not push into
        // or off it.
        vel=Vector3.ProjectOnPlane(vel,normal);
    }

    private void moveAir(){
        current_speed=Vector3.Dot(vel,wishDir);
        // Gravity is applied by hand from the Rigidbody's current vertical speed, at 9.8 per
        // second.
        vel.y=rb.velocity.y-9.8f*Time.fixedDeltaTime;
        // Only with no input; vertical velocity still updates above.
        if(wishDir.magnitude==0){
            return;
        }
        // Adds speed only while the speed along wishDir is below 0.4, and at most airAccelerate
        // per step. For example, 0.1 along wishDir with airAccelerate 1 adds 0.3, while 2 adds
        // nothing. Steering sideways keeps that projection small, so the added speed bends the
        // path.
        add_speed=Mathf.Clamp(0.4f-current_speed,0,airAccelerate);
        vel+=wishDir*add_speed;
    }

    private void duckAir(bool di){
        // In the air the crouch happens at once, and the body is not moved, so the box shrinks
        // evenly about its centre.
        if(di&&!isDucked&&!isDucking){
            ke=1.5f;
            current_max_speed=maxGroundSpeed/3;
            duckTimer=0;
            isDucking=true;
            bc.size+=bc.size.y/4*Vector3.down;
            character.localPosition=bc.size.y/4*Vector3.down;
            isDucked=true;
        }
        if(isDucking&&!di){
            Vector3 halfSize=bc.size/2+bc.size.y/4*Vector3.down;
            RaycastHit airHit;
            Vector3 standPos=rb.position;
            // Looks for ground within 7/12 of the crouched height below. If it finds ground, the
            // stand position puts the box bottom on it (2/3 of 1.5 is 1, half the standing height
            // of 2), and standing is blocked only if the upward cast hits. With no ground below,
            // the player stands in place.
            if (Physics.BoxCast(rb.position,halfSize,Vector3.down,out airHit,transform.rotation,bc.size.y*7/12)){
                standPos=new Vector3(rb.position.x,bc.size.y*2/3+airHit.point.y,rb.position.z);
                if(Physics.BoxCast(rb.position,halfSize,Vector3.up,transform.rotation,bc.size.y*7/12)){
                    return;
                }
            }
            if(isDucked){
                rb.position=standPos;
                bc.size+=bc.size.y/3*Vector3.up;
                character.localPosition=Vector3.zero;
            }
            isDucking=false;
            isDucked=false;
            current_max_speed=maxGroundSpeed;
            ke=1;
        }

    }

    


    /// <summary>
    /// Horizontal speed only; the vertical part is ignored.
    /// </summary>
    public float getSpeed(Vector3 vec){
        return Mathf.Sqrt(vec.x*vec.x+vec.z*vec.z);
    }
    /// <summary>
    /// A box 0.01 thick and as wide as the collider starts 0.02 above the collider's bottom and
    /// travels 0.02 down. It therefore only finds surfaces within about 0.01 of the feet.
    /// </summary>
    private RaycastHit groundHit(){
        
        Vector3 size=new Vector3(bc.size.x/2,0.01f,bc.size.z/2);
        RaycastHit hit;
        bool success=Physics.BoxCast(rb.position+(bc.size.y/2-0.02f)*Vector3.down,size,Vector3.down,out hit,transform.rotation,0.02f);
        if(!success){
            // On a miss, hit.point keeps its default, and only the normal is set, which makes the
            // grounded test fail.
            hit.normal=Vector3.left;
        }
        return hit;
    }
    private void stepUp(){
        // Half-extents give a box half the collider's height. Offset down a quarter, it covers the
        // lower half of the body, and it starts 0.3 behind along the motion.
        Vector3 size=bc.size/2+bc.size.y/4*Vector3.down;
        Vector3 origin=rb.position+bc.size.y/4*Vector3.down-vel.normalized*0.3f;
        Vector3 upperOrigin=origin+bc.size.y/2*Vector3.up;
        RaycastHit hit;
        
        // Proceeds only when the lower half would hit a vertical face within this step's
        // horizontal travel plus 0.3.
        if(Physics.BoxCast(origin,size,vel,out hit,transform.rotation,getSpeed(vel)*Time.fixedDeltaTime+0.3f)&&Mathf.Approximately(0,Vector3.Dot(Vector3.up,hit.normal))){
            // The upper half must be clear over the same distance; otherwise the obstacle is a
            // wall, not a step.
            if(!Physics.BoxCast(upperOrigin,size,vel,transform.rotation,hit.distance+0.01f)){
                Vector3 descend=rb.position+vel*Time.fixedDeltaTime;
                // The probe's bottom starts 0.33 above the hit point and is cast down 0.34, so it
                // finds a step top just above the hit point.
                descend.y=hit.point.y+0.33f+bc.size.y/4;
                if(Physics.BoxCast(descend,size,Vector3.down,out hit,transform.rotation,0.34f)){
                    // Lifts the body onto the step, 0.01 clear, only if the step top is at most
                    // 0.32 above the feet.
                    if(hit.point.y<=rb.position.y-bc.size.y/2+0.32f){
                        rb.position=new Vector3(rb.position.x,hit.point.y+bc.size.y/2+0.01f,rb.position.z);
                    }
                }
            }
            

        }
    }
}
