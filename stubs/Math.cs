// Stand-in for the Unity engine's maths (UnityEngine.Vector3, Quaternion, Mathf), in the engine's
// conventions: left-handed, y up, +z forward, angles in degrees. Only what the scripts call, and
// what the stand-in needs to turn vectors.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x,float y,float z){ this.x=x; this.y=y; this.z=z; }
        internal float this[int i]{
            get=>i==0?x:i==1?y:z;
            set{ if(i==0) x=value; else if(i==1) y=value; else z=value; }
        }
        public static Vector3 zero=>new Vector3(0,0,0);
        public static Vector3 up=>new Vector3(0,1,0);
        public static Vector3 down=>new Vector3(0,-1,0);
        public static Vector3 left=>new Vector3(-1,0,0);
        public static Vector3 operator+(Vector3 a,Vector3 b)=>new Vector3(a.x+b.x,a.y+b.y,a.z+b.z);
        public static Vector3 operator-(Vector3 a,Vector3 b)=>new Vector3(a.x-b.x,a.y-b.y,a.z-b.z);
        public static Vector3 operator-(Vector3 a)=>new Vector3(-a.x,-a.y,-a.z);
        public static Vector3 operator*(Vector3 a,float d)=>new Vector3(a.x*d,a.y*d,a.z*d);
        public static Vector3 operator*(float d,Vector3 a)=>a*d;
        public static Vector3 operator/(Vector3 a,float d)=>new Vector3(a.x/d,a.y/d,a.z/d);
        public float magnitude=>MathF.Sqrt(Dot(this,this));
        public Vector3 normalized=>magnitude>1e-5f?this/magnitude:zero;
        public static float Dot(Vector3 a,Vector3 b)=>a.x*b.x+a.y*b.y+a.z*b.z;
        public static float Angle(Vector3 a,Vector3 b){
            float d=a.magnitude*b.magnitude;
            return d<1e-15f?0:MathF.Acos(Mathf.Clamp(Dot(a,b)/d,-1,1))*180/MathF.PI;
        }
        public static Vector3 ProjectOnPlane(Vector3 v,Vector3 normal){
            float n=Dot(normal,normal);
            return n<1e-15f?v:v-normal*(Dot(v,normal)/n);
        }
        public static Vector3 Lerp(Vector3 a,Vector3 b,float t)=>a+(b-a)*Mathf.Clamp(t,0,1);
        // A critically damped spring that reaches the target in about smoothTime, over one frame.
        public static Vector3 SmoothDamp(Vector3 current,Vector3 target,ref Vector3 velocity,float smoothTime){
            // Unlike the engine's SmoothDamp, this takes no maximum speed and has no check that
            // stops the result at the target, so a step is never clamped there.
            float omega=2/smoothTime, k=omega*Time.deltaTime;
            float decay=1/(1+k+0.48f*k*k+0.235f*k*k*k);
            Vector3 change=current-target, temp=(velocity+omega*change)*Time.deltaTime;
            velocity=(velocity-omega*temp)*decay;
            return target+(change+temp)*decay;
        }
        public override string ToString()=>$"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x,float y,float z,float w){ this.x=x; this.y=y; this.z=z; this.w=w; }
        static Quaternion Axis(float degrees,float ax,float ay,float az){
            float h=degrees*MathF.PI/360, s=MathF.Sin(h);
            return new Quaternion(ax*s,ay*s,az*s,MathF.Cos(h));
        }
        // Turns by z, then by x (positive pitches down), then by y.
        public static Quaternion Euler(float x,float y,float z)=>Axis(y,0,1,0)*Axis(x,1,0,0)*Axis(z,0,0,1);
        internal static Quaternion Inverse(Quaternion q)=>new Quaternion(-q.x,-q.y,-q.z,q.w);
        public static Quaternion operator*(Quaternion a,Quaternion b)=>new Quaternion(
            a.w*b.x+a.x*b.w+a.y*b.z-a.z*b.y,
            a.w*b.y-a.x*b.z+a.y*b.w+a.z*b.x,
            a.w*b.z+a.x*b.y-a.y*b.x+a.z*b.w,
            a.w*b.w-a.x*b.x-a.y*b.y-a.z*b.z);
        public static Vector3 operator*(Quaternion q,Vector3 v){
            var r=q*new Quaternion(v.x,v.y,v.z,0)*Inverse(q);
            return new Vector3(r.x,r.y,r.z);
        }
    }

    public static class Mathf
    {
        public static float Abs(float f)=>MathF.Abs(f);
        public static float Sqrt(float f)=>MathF.Sqrt(f);
        public static float Clamp(float value,float min,float max)=>value<min?min:value>max?max:value;
        public static float Lerp(float a,float b,float t)=>a+(b-a)*Clamp(t,0,1);
        public static bool Approximately(float a,float b)=>MathF.Abs(a-b)<1e-6f*MathF.Max(1,MathF.Max(MathF.Abs(a),MathF.Abs(b)));
    }
}
