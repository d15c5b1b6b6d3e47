using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Button))]
public class UIMenuButton : MonoBehaviour, ISelectHandler
{
    private Button button;

    /// <summary>
    /// Captured once, in up, down, left, right order. OnSelect always starts from these and never
    /// from targets it has already replaced.
    /// </summary>
    private Selectable[] originalNavigationTargets;

    private void Awake()
    {
        button = GetComponent<Button>();
        originalNavigationTargets = new Selectable[]
        {
            button.navigation.selectOnUp,
            button.navigation.selectOnDown,
            button.navigation.selectOnLeft,
            button.navigation.selectOnRight
        };
    }

    public void OnSelect(BaseEventData eventData)
    {
        // moving from a menu -> dropdownlist -> menu seems to break the scroll view..
        // so we just monitor when we become selected and fix our own references to redirect to other objects if
        // they are not available.
        Navigation nav = button.navigation;

        Selectable s;

        for(int i = 0; i < 4; i++)
        {
            // stop infinite loops
            int count = 0;

            s = originalNavigationTargets[i];

            // A direction with no original target keeps whatever nav already holds.
            if(s == null)
            {
                continue;
            }

            // Follows the chain in the same direction until an active selectable, or the chain's end, is reached.
            while(s != null && !s.gameObject.activeInHierarchy)
            {
                switch(i)
                {
                    case 0:
                        // Once the hops exceed the number of selectables, the walk falls back to
                        // this button.
                        s = ++count > Selectable.allSelectables.Count ? button : s.navigation.selectOnUp;
                        break;
                    case 1:
                        s = ++count > Selectable.allSelectables.Count ? button : s.navigation.selectOnDown;
                        break;
                    case 2:
                        s = ++count > Selectable.allSelectables.Count ? button : 
                            s.navigation.selectOnLeft != null ? s.navigation.selectOnLeft : s.navigation.selectOnUp;
                        break;
                    case 3:
                        s = ++count > Selectable.allSelectables.Count ? button :
                            s.navigation.selectOnRight != null ? s.navigation.selectOnRight : s.navigation.selectOnDown;
                        break;
                }
            }

            switch(i)
            {
                case 0:
                    nav.selectOnUp = s;
                    break;
                case 1:
                    nav.selectOnDown = s;
                    break;
                case 2:
                    nav.selectOnLeft = s;
                    break;
                case 3:
                    nav.selectOnRight = s;
                    break;

            }
        }

        // Navigation is a struct, so the edited copy must be assigned back to take effect.
        button.navigation = nav;
    }
}
