// Stand-in for the Unity engine's physics (UnityEngine.Physics, Rigidbody, Collider, BoxCollider,
// RaycastHit), for upright boxes only: a box's centre is its transform's position, rotation and scale
// are ignored. Casts against the solid boxes, and a step that moves each Rigidbody by its velocity,
// pushes it out of solid boxes and sends the trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 size;
        internal Vector3 center=>transform.position;
        internal bool Overlaps(Vector3 at,Vector3 half){
            for(int i=0;i<3;i++) if(MathF.Abs(at[i]-center[i])>=half[i]+size[i]/2) return false;
            return true;
        }
    }

    public class BoxCollider : Collider {}

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 position{ get=>transform.position; set=>transform.position=value; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
    }

    public static class Physics
    {
        static HashSet<(Collider,Collider)> touching=new HashSet<(Collider,Collider)>();
        static List<Collider> Boxes(bool triggers)=>SceneManager.components.OfType<Collider>()
            .Where(c=>c.gameObject.live&&c.isTrigger==triggers).ToList();

        public static bool Raycast(Vector3 origin,Vector3 direction,out RaycastHit hitInfo,float maxDistance)=>
            BoxCast(origin,Vector3.zero,direction,out hitInfo,default,maxDistance);

        public static bool BoxCast(Vector3 center,Vector3 halfExtents,Vector3 direction,Quaternion orientation,float maxDistance)=>
            BoxCast(center,halfExtents,direction,out _,orientation,maxDistance);

        // Sweeps the box along the direction; a box that it overlaps at the start is passed over.
        public static bool BoxCast(Vector3 center,Vector3 halfExtents,Vector3 direction,out RaycastHit hitInfo,Quaternion orientation,float maxDistance){
            // The orientation is never read and the box is swept axis-aligned, where the engine
            // would turn it by the orientation.
            hitInfo=default;
            bool found=false;
            Vector3 d=direction.normalized;
            // Only solid boxes are tested, so triggers are never hit, whereas the engine's casts
            // hit triggers by default.
            foreach(var b in Boxes(false)){
                Vector3 c=b.center, e=b.size/2+halfExtents;
                float enter=float.NegativeInfinity, exit=float.PositiveInfinity;
                int axis=0;
                for(int i=0;i<3;i++){
                    if(d[i]==0){
                        if(MathF.Abs(center[i]-c[i])>=e[i]) enter=float.PositiveInfinity;
                        continue;
                    }
                    float t1=(c[i]-e[i]-center[i])/d[i], t2=(c[i]+e[i]-center[i])/d[i];
                    if(MathF.Min(t1,t2)>enter){ enter=MathF.Min(t1,t2); axis=i; }
                    exit=MathF.Min(exit,MathF.Max(t1,t2));
                }
                if(enter<0||enter>=exit||enter>maxDistance||found&&enter>=hitInfo.distance) continue;
                Vector3 at=center+d*enter, point=at, normal=Vector3.zero;
                for(int i=0;i<3;i++) point[i]=Mathf.Clamp(at[i],c[i]-b.size[i]/2,c[i]+b.size[i]/2);
                normal[axis]=-MathF.Sign(d[axis]);
                hitInfo=new RaycastHit{ point=point, normal=normal, distance=enter };
                found=true;
            }
            return found;
        }

        internal static void Step(){
            foreach(var rb in SceneManager.components.OfType<Rigidbody>().Where(r=>r.gameObject.live).ToList()){
                var me=rb.GetComponent<Collider>();
                // Only the velocity moves the body: no gravity is added here, unlike an engine
                // Rigidbody, which uses gravity by default.
                rb.position+=rb.velocity*Time.fixedDeltaTime;
                foreach(var b in Boxes(false)){
                    if(b==me||!b.Overlaps(rb.position,me.size/2)) continue;
                    // Out along the axis of least overlap; the velocity into the box is stopped.
                    Vector3 off=rb.position-b.center, p=rb.position, v=rb.velocity;
                    int axis=0;
                    float least=float.PositiveInfinity;
                    for(int i=0;i<3;i++){
                        float depth=(me.size[i]+b.size[i])/2-MathF.Abs(off[i]);
                        if(depth<least){ least=depth; axis=i; }
                    }
                    float side=off[axis]<0?-1:1;
                    p[axis]+=side*least;
                    if(v[axis]*side<0) v[axis]=0;
                    rb.position=p; rb.velocity=v;
                }
                foreach(var t in Boxes(true)){
                    bool now=t.Overlaps(rb.position,me.size/2);
                    if(now==touching.Contains((me,t))) continue;
                    if(now) touching.Add((me,t)); else touching.Remove((me,t));
                    string message=now?"OnTriggerEnter":"OnTriggerExit";
                    SceneManager.Send(me.gameObject,message,t);
                    SceneManager.Send(t.gameObject,message,me);
                }
            }
        }
    }
}
