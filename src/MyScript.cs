using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class MyScript : MonoBehaviour
{
    public FixedJoystick Joysticks;
    public FixedTouchField Touch;
    void Start()
    {
        
    }

    void Update()
    {
        // The controller must sit on this same object; joystick and touch input are copied into it
        // fresh every frame.
        var sample = GetComponent<RigidbodyFirstPersonController>();
        sample.RunAxis = Joysticks.inputVector;
        sample.mouseLook.LookAxis = Touch.TouchDist;
    }
}
