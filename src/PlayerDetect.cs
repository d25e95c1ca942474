/*
 * Tracks smaller fish inside a player's detection trigger and sets the animator's motion integer
 * from them: 4 for little prey, 1 for other prey, 3 for another player, 0 for untagged objects or
 * when the list empties. Fish leave the list on trigger exit or through a destroy callback
 * registered when they enter.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerDetect : MonoBehaviour{

    public Player m_Player;
    public Animator m_Animator;

    List<GameObject> DetectFish = new List<GameObject>();
    private void OnTriggerEnter(Collider other)
    {
        var fish = other.GetComponentInParent<FishBase>();
        // Only fish strictly smaller than the player are tracked.
        if (fish == null || m_Player.EatSize <= fish.EatSize )
            return;
        // Drops the fish from the list even when it is destroyed while inside the trigger.
        fish.AddDestroyEvent(()=>{
            RemoveFish(fish.gameObject);
            });
        switch (fish.gameObject.tag)
        {
            case "Human":
                DetectFish.Add(fish.gameObject);
                // Same little-prey thresholds as Player.OnTriggerEnter.
                if (m_Player.m_Data.Size >= 13 && fish.EatSize <= 1 || (m_Player.m_Data.Size >= 15 && fish.EatSize <= 4)|| (m_Player.m_Data.Size >= 17 && fish.EatSize <= 6) || (m_Player.m_Data.Size >= 19 && fish.EatSize<=8))
                {
                    m_Animator.SetInteger("motion", 4);
                }
                else
                {
                    m_Animator.SetInteger("motion", 1);
                }
                break;
            case "Boat":
                DetectFish.Add(fish.gameObject);
                if (m_Player.m_Data.Size >= 13 && fish.EatSize <= 1 || (m_Player.m_Data.Size >= 15 && fish.EatSize <= 4) || (m_Player.m_Data.Size >= 17 && fish.EatSize <= 6) || (m_Player.m_Data.Size >= 19 && fish.EatSize <= 8))
                {
                    m_Animator.SetInteger("motion", 4);
                }
                else
                {
                    m_Animator.SetInteger("motion", 1);
                }
                break;
            case "Fish":
                DetectFish.Add(fish.gameObject);
                if (m_Player.m_Data.Size >= 13 && fish.EatSize <= 1 || (m_Player.m_Data.Size >= 15 && fish.EatSize <= 4) || (m_Player.m_Data.Size >= 17 && fish.EatSize <= 6) || (m_Player.m_Data.Size >= 19 && fish.EatSize <= 8))
                {
                    m_Animator.SetInteger("motion", 4);
                }
                else
                {
                    m_Animator.SetInteger("motion", 1);
                }
                break;
            case "Player":
                DetectFish.Add(fish.gameObject);
				m_Animator.SetInteger("motion", 3);
                break;
            default:
                // Untagged fish set motion to 0 but are not added to the list.
                m_Animator.SetInteger("motion",0);
                break;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        var fish = other.GetComponentInParent<FishBase>();
        if (fish != null)
        {
            RemoveFish(fish.gameObject);
        }
    }

    void RemoveFish(GameObject fish)
    {
        DetectFish.Remove(fish);
        // Motion resets only when no tracked fish remains.
        if (DetectFish.Count == 0 && m_Animator != null)
        {
            m_Animator.SetInteger("motion", 0);
        }
    }

    private void Reset()
    {
        m_Animator = GetComponentInParent<Animator>();
    }
}
