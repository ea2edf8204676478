/*
 * Each frame feeds the joystick vector to the first-person controller's RunAxis and the touch
 * field's drag distance to its LookAxis.
 */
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
        var controller = GetComponent<RigidbodyFirstPersonController>();
        controller.RunAxis = Joysticks.inputVector;
        controller.mouseLook.LookAxis = Touch.TouchDist;
    }
}
