/*
 * Holds static helpers for the player's ground and stomp tests and for switching UI input between
 * the normal and popup layers. The ground tests cast from the player's origin or
 * CharacterController capsule against every layer except the ignore-raycast and ignore-player
 * layers, skip trigger colliders, and report a flag or the chosen collider. The stomp test sweeps
 * a wider capsule down and to the right, and returns stompable hits only when the topmost
 * collidable can be stomped. The two UI methods mirror each other: each points the tk2d UI
 * camera's raycast mask at one named layer and turns drag and EasyTouch input on or off together.
 */
using UnityEngine;
using System.Collections.Generic;
using Garlalor.WarriorMonk;

namespace Garlalor.WarriorMonk
{
    public class GameUtil
    {
        #region Physics
        /// <summary>
        /// Solves v² = 2gh for v; a height of 2 with a gravity of 9 gives sqrt(36) = 6.
        /// Player_Gravity must be positive here, or Sqrt returns NaN.
        /// </summary>
        public static float CalculateJumpVerticalSpeed(float targetJumpHeight)
        {
            return Mathf.Sqrt(2f * targetJumpHeight * GameConfig.Player_Gravity);
        }

        public static bool RaycastDownToAnyCollider(Player player, float distance, float errorTolerance = 0f)
        {
            // Starts the ray errorTolerance above the origin and lengthens it by the same amount;
            // with distance 0.5 and tolerance 0.1, it casts 0.6 from 0.1 up, still ending 0.5
            // below the origin.
            RaycastHit[] hits = Physics.RaycastAll(player.transform.position + Vector3.up * errorTolerance, 
                                                   Vector3.down, 
                                                   distance + errorTolerance, 
                                                   ~(UnityLayers.IgnoreRaycastMask | UnityLayers.IgnorePlayerMask));
            foreach(RaycastHit hit in hits)
            {
                // Trigger colliders are not ground; the first solid hit in the list is enough.
                if(!hit.collider.isTrigger)
                    return true;
            }
            return false;
        }

        public static bool TryCastDownToAnyCollider(Player player, float distance, out Collider collider, ref float distanceFromHitToPlayer)
        {
            CharacterController cc = player.CharacterController;
            // The straight part of the capsule is its height minus both end caps, centred on
            // cc.center; height 2 and radius 0.5 give a segment of length 1, from center - 0.5 to
            // center + 0.5.
            float ccLineLength = cc.height - cc.radius * 2f;
            Vector3 startPoint = cc.transform.position + cc.center + Vector3.up * -ccLineLength * 0.5f;
            Vector3 endPoint = startPoint + Vector3.up * ccLineLength;
            RaycastHit[] hits = Physics.CapsuleCastAll(startPoint, endPoint, cc.radius, 
                                                       Vector3.down,
                                                       distance, 
                                                       ~(UnityLayers.IgnoreRaycastMask | UnityLayers.IgnorePlayerMask));
            // distanceFromHitToPlayer is written only on a hit, so on a miss the caller's ref
            // value is left untouched.
            collider = null;
            float lowestHeight = 0;
            bool hasHit = false;
            foreach(RaycastHit hit in hits)
            {
                if(!hit.collider.isTrigger)
                {
                    // Keeps the solid hit with the highest point y; with hits at y 0.2 and 1.3 it
                    // keeps 1.3 and sets the distance to player y - 1.3.
                    if (collider == null || hit.point.y > lowestHeight)
                    {
                        collider = hit.collider;
                        lowestHeight = hit.point.y;
                        distanceFromHitToPlayer = player.transform.position.y - lowestHeight;
                        hasHit = true;
                    }
                }
            }
            return hasHit;
        }

        public static RaycastHit[] CapsuleCastLowerRightToAnyStompable(Player player, float distance)
        {
            CharacterController cc = player.CharacterController;
            // Unlike the capsule above, this one spans the full controller height and uses double
            // the radius, so it sweeps a wider volume.
            Vector3 startPoint = cc.transform.position + cc.center + Vector3.up * -cc.height * 0.5f;
            Vector3 endPoint = startPoint + Vector3.up * cc.height;
            // The minus sign turns a negative Player_MinVerticalSpeed into a positive fall time.
            // Falling 2 at -10 takes 0.2; at horizontal speed 8 that moves 1.6 right, so the cast
            // points along (1.6, -2, 0) and runs 3 units, i.e. 1.5 times distance.
            float timeToDropDistance = distance / -GameConfig.Player_MinVerticalSpeed;
            float horizontalMoveDistance = player.MoveData.HorizontalSpeed * timeToDropDistance;
            Vector3 lowerRightDirection = distance * Vector3.down + horizontalMoveDistance * Vector3.right;
            RaycastHit[] hits = Physics.CapsuleCastAll(startPoint, endPoint, cc.radius * 2f,
                                                       lowerRightDirection,
                                                       distance * 1.5f,
                                                       ~(UnityLayers.IgnoreRaycastMask));
            // Gathers every stompable collidable hit and separately tracks the collidable with the
            // highest hit point. The list is kept only when that top collidable can itself be
            // stomped through; otherwise an empty array is returned.
            List<RaycastHit> stompableHits = new List<RaycastHit>();
            PlayerCollidable lastCollidable = null;
            float lastHeight = 0f;
            foreach(RaycastHit hit in hits)
            {
                PlayerCollidable collidable = hit.collider.GetComponent<PlayerCollidable>();
                if (collidable != null)
                {
                    if(collidable.CanStompThrough(player))
                        stompableHits.Add(hit);
                    if (lastCollidable == null || hit.point.y > lastHeight)
                    {
                        lastCollidable = collidable;
                        lastHeight = hit.point.y;
                    }
                }
            }
            if(lastCollidable != null && lastCollidable.CanStompThrough(player))
            {
                stompableHits.Sort(new RaycastHitSorterByHeight());
            }
            else stompableHits.Clear();
            return stompableHits.ToArray();
        }
        #endregion

        public static void SetUIToNormalMode()
        {
			Camera camera = MonoSingleton<CameraManager>.Instance.UICamera;
			tk2dUICamera uiCamera = camera.GetComponent<tk2dUICamera>();
			// Only the tkUI layer receives UI touches again, and drag and EasyTouch input are
			// re-enabled.
			uiCamera.AssignRaycastLayerMask(1 << LayerMask.NameToLayer("tkUI"));
			DraggableArea.InputEnabled = true;
            // EasyTouch may be absent from the scene, so it is toggled only when an instance
            // exists.
            if (EasyTouch.instance != null) EasyTouch.SetEnabled(true);
		}

        /// <summary>
        /// Call before showing a popup so that only the Popup layer takes touches and drags stop;
        /// SetUIToNormalMode undoes it.
        /// </summary>
        public static void SetUIToPopupMode()
        {
            Camera camera = MonoSingleton<CameraManager>.Instance.UICamera;
            tk2dUICamera uiCamera = camera.GetComponent<tk2dUICamera>();
            uiCamera.AssignRaycastLayerMask(1 << LayerMask.NameToLayer("Popup"));
            DraggableArea.InputEnabled = false;
            if (EasyTouch.instance != null) EasyTouch.SetEnabled(false);
        }
    }
}
