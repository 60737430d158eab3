/*
 * Derives from ThirdPersonController without adding or overriding any members.
 */
using UnityEngine;

    public class myThirdPersonController : ThirdPersonController
    {
    }
