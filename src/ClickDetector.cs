/*
 * Lets the player who is currently "it" tag another player by clicking. Each frame while Fire1 is
 * held, a ray from the mouse through the main camera picks an object. If it is a spawned monster
 * prefab, the owner ID of its root PhotonView goes to GameLogic.TagPlayer.
 */
using UnityEngine;

    public class ClickDetector : MonoBehaviour
    {
        public void Update()
        {
            if(PhotonNetwork.player.ID != GameLogic.playerWhoIsIt)
            {
                return;
            }

            if (Input.GetButton("Fire1"))
            {
                GameObject hitObject = RaycastObject(Input.mousePosition);
                if (hitObject != null && hitObject != gameObject)
                {
                    // The match is on the instance name, case-insensitive, so only instantiated
                    // clones of that prefab qualify.
                    if (hitObject.name.Equals("monsterprefab(Clone)", System.StringComparison.OrdinalIgnoreCase))
                    {
                        PhotonView view = hitObject.transform.root.GetComponent<PhotonView>();
                        GameLogic.TagPlayer(view.owner.ID); // send tag event for the player.owner of the view
                    }
                }
            }
        }

        private GameObject RaycastObject(Vector2 screenPos)
        {
            RaycastHit hit;
            Camera cam = Camera.main;

            // Hits farther than 200 units count as no hit and return null.
            if (Physics.Raycast(cam.ScreenPointToRay(screenPos), out hit,200))
            {
                return hit.collider.gameObject;
            }
            return null;
        }
    }
