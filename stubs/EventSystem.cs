// Stand-in for Unity's event system: the host names the pointers that are over a UI control.
using System.Collections.Generic;

namespace UnityEngine.EventSystems;

public class EventSystem {
    public static EventSystem current = new EventSystem();
    public HashSet<int> overUI = new HashSet<int>();

    public bool IsPointerOverGameObject(int pointerId) => overUI.Contains(pointerId);
}
