/*
 * Finds the nearest fish within radius of a Player that the player outgrows, writes it to the
 * SaveCloest blackboard variable, and succeeds when one is found or fails otherwise. The search is
 * a static method, so other code can run it and also skip a fish passed as lastEat; this task
 * passes null, so no fish is skipped.
 */
using System.Collections.Generic;
using System.Linq;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.AI;

namespace NodeCanvas.Tasks.Actions
{
    [Category("RollIO")]
    [Description("Gets a lists of game objects that are in the physics overlap sphere at the position of the agent, excluding the agent")]
    public class SearchClosetObject : ActionTask<Player>
    {
        [BlackboardOnly] public BBParameter<GameObject> SaveCloest;

        public Color GizmosColor = new Color(1f, 1f, 1f, 0.2f);

        public LayerMask layerMask = -1;
        public BBParameter<float> radius = 2f;
        List<GameObject> List_Find = new List<GameObject>();
        GameObject m_PreSelectObj;
        NavMeshHit m_Hit;
        NavMeshPath m_Path;
        FishUnit m_FindFish;
        Player m_Player;

        protected override string OnInit()
        {
            m_Path = new NavMeshPath();
            m_Player = agent.GetComponent<Player>();
            return base.OnInit();
        }

        protected override void OnExecute()
        {
            SaveCloest.value = SearchClosetFish(agent, radius.value, layerMask.value, null);
            if (SaveCloest.value == null)
            {
                EndAction(false);
                return;
            }

            EndAction(true);
        }

        public override void OnDrawGizmosSelected()
        {
            if (agent != null)
            {
                Gizmos.color = GizmosColor;
                Gizmos.DrawSphere(agent.transform.position, radius.value);
            }
        }

        /// <summary>
        /// 搜索最近鱼
        /// </summary>
        public static GameObject SearchClosetFish(Player player, float radius, int layerMask, FishBase lastEat)
        {
            // Colliders, not fish, are gathered, so one fish with several colliders can appear
            // more than once; the final loop returns at the first match, so the duplicates do no
            // harm.
            var colliders = Physics.OverlapSphere(player.transform.position, radius, layerMask);
            List<GameObject> List_Find = colliders.Select((c) => c.gameObject).ToList();

            // 去掉玩家自身
            List_Find.Remove(player.gameObject);

            // 筛选鱼
            for (int i = 0; i < List_Find.Count;)
            {
                var fish = List_Find[i].GetComponentInParent<FishUnit>();
                // Equal sizes count as not edible: when the player and the fish are both Size 3,
                // the fish is dropped.
                if (fish == null || player.m_Data.Size <= fish.m_Data.Size)
                {
                    List_Find.RemoveAt(i);
                    continue;
                }

                // The index advances only when an entry is kept, because RemoveAt shifts the next
                // entry into slot i.
                i++;
            }

            if (List_Find.Count == 0)
            {
                return null;
            }

            // Sorting uses each collider's own position, which can differ from the position of the
            // fish's root.
            List_Find.Sort((GameObject x, GameObject y) =>
            {
                return Vector3.Distance(x.transform.position, player.transform.position).CompareTo(
                    Vector3.Distance(y.transform.position, player.transform.position));
            });
            
            for (int i = 0; i < List_Find.Count; i++)
            {
                // The fish is looked up upward as FishBase, and its GameObject, not the
                // collider's, is what gets returned.
                var fish = List_Find[i].GetComponentInParent<FishBase>();
                if (fish != null && fish != lastEat)
                {
                    return fish.gameObject;
                }
            }

            return null;
        }
    }
}
