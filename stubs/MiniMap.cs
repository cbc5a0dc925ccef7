// Stand-in for the minimap asset's map item: HideItem takes the item's icon off the map.
using UnityEngine;

public class bl_MiniMapItem : MonoBehaviour
{
    public void HideItem() => print("Minimap icon hidden: " + gameObject.name);
}
