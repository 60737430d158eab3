// Stand-ins for the asset-kit components that the scripts only switch on and off or read: the members
// that the scripts touch, nothing else.
using UnityEngine;

public class GunsSelection : MonoBehaviour
{
    public static GunsSelection __Instance;
    public GameObject[] Guns;
    public GameObject thirdPersonGun;
    public int currentGunIndexCustom;
    void Awake() { __Instance = this; }
}

public class GunMecanim : MonoBehaviour { public bool Zooming; }
public class CameraShake : MonoBehaviour { }
public class GunHanddle : MonoBehaviour { }
public class DamageManager : MonoBehaviour { }
public class FPSController : MonoBehaviour { }
public class CharacterMotor : MonoBehaviour { }
public class FPSInputController : MonoBehaviour { }
public class AIRunScript : MonoBehaviour { }
public class EnemyAdvanced : MonoBehaviour { }
public class ThirdPersonController : MonoBehaviour { }
