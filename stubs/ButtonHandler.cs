// Stand-in for Standard Assets' cross-platform input button (not its code): keeps whether the
// on-screen button is held down.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class ButtonHandler : MonoBehaviour
    {
        public bool isDown;

        public void SetDownState() => isDown = true;
        public void SetUpState() => isDown = false;
    }
}
