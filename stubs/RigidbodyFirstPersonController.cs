// Stand-in for the standard first-person controller (UnityStandardAssets.Characters.FirstPerson),
// without physics: each frame it turns its object by mouseLook.LookAxis.x degrees and moves it
// along its facing by RunAxis (x sideways, y forward), scaled by Time.deltaTime.
using System;
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    public class MouseLook
    {
        public Vector2 LookAxis;
    }

    public class RigidbodyFirstPersonController : MonoBehaviour
    {
        public Vector2 RunAxis;
        public MouseLook mouseLook = new MouseLook();

        void Update()
        {
            transform.Rotate(0, mouseLook.LookAxis.x, 0);
            double yaw = transform.rotation.eulerAngles.y * Math.PI / 180;
            float sin = (float)Math.Sin(yaw), cos = (float)Math.Cos(yaw);
            transform.position += new Vector3(RunAxis.x * cos + RunAxis.y * sin, 0, RunAxis.y * cos - RunAxis.x * sin) * Time.deltaTime;
        }
    }
}
