// Stand-ins for the outside assets that GamePlay uses: the waypoint mover (SWS.splineMove), the FPS
// player's AmmoText, HealthText and SmoothMouseLook, and the camera's DeferredNightVisionEffect.
// They hold the fields the scripts set and read; splineMove's Stop halts it.
using UnityEngine;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public float speed;
        public bool moving = true;

        public void Stop() => moving = false;
    }
}

public class AmmoText : MonoBehaviour
{
    public int ammoGui, ammoGui2;
    public bool showMags;
}

public class HealthText : MonoBehaviour { }

public class SmoothMouseLook : MonoBehaviour
{
    public float smoothSpeed;
}

public class DeferredNightVisionEffect : MonoBehaviour { }
