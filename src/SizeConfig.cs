/*
 * One size tier: a size value, a score and the prefabs used at that size.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Game Config/Size Config")]
public class SizeConfig : ScriptableObject
{
    public int Size;
    public int Score;
    [Space]
    public Object[] Prefabs;
    [ContextMenu("Binding Prefab")]
    private void BindingPrefab()
    {
    }
}
