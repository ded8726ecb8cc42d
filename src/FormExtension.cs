/*
 * Keyboard navigation for uGUI forms through one shared component: Tab moves the EventSystem
 * selection to the next Selectable, Shift+Tab to the previous one, and releasing Return submits
 * the first Button reached by walking forward from the current selection. Get returns the shared
 * instance, finding one in the scene or creating one on a new GameObject, and Awake and OnDestroy
 * keep the static reference pointing at a live component. Next and previous follow explicit
 * navigation links when a Selectable uses them, and otherwise Unity's automatic down/right or
 * up/left search. Each navigation method reloads system from EventSystem.current before using it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FormExtension : MonoBehaviour
{
    /// <summary>
    /// The first component to wake becomes the shared one, and later ones still run but do not
    /// replace it.
    /// </summary>
    static FormExtension instance;
    public EventSystem system;
    public bool active;
    private void Awake()
    {
        if (instance == null)
            instance = this;
        CustomAwake();
    }

    public static FormExtension Get()
    {
        if (instance == null)
            instance = FindObjectOfType<FormExtension>();
        if (instance == null)
        {
            var go = new GameObject();
            go.name = typeof(FormExtension).ToString();
            instance = go.AddComponent<FormExtension>();
        }
        return instance;
    }

    private void OnDestroy()
    {
        // Only the registered instance clears the reference, so destroying a second copy does not
        // orphan the first.
        if (instance == this)
            instance = null;
    }
    private void CustomAwake()
    {
        if (system == null)
            system = EventSystem.current;
        active = true;
    }

    public void SetEnabled(bool active)
    {
        this.active = active;
    }
    private void Update()
    {
        if (!active)
            return;
        // system is refreshed only by the navigation methods, so if no EventSystem existed at
        // Awake, key handling stays off until one of them runs.
        if (system == null) return;
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
            {
                Select(GetPrevious(GetCurrent()));
            }
            else
            {
                Select(GetNext(GetCurrent()));
            }
        }
        else if (Input.GetKeyUp(KeyCode.Return))
        {
            var selectable = GetCurrent();
            // A selectable met twice means the links run in a circle without a button.
            var seen = new HashSet<Selectable>();
            while (selectable != null && selectable.GetComponent<Button>() == null && seen.Add(selectable))
                selectable = GetNext(selectable);
            // The loop ends on null, on a repeat or on a Button, and only the Button case submits.
            if (selectable != null && selectable.GetComponent<Button>() != null)
                selectable.GetComponent<Button>().OnSubmit(new BaseEventData(system));
        }
    }
    public Selectable GetCurrent()
    {
        system = EventSystem.current;
        if (system == null) return null;
        if (system.currentSelectedGameObject == null) return null;
        return system.currentSelectedGameObject.GetComponent<Selectable>();
    }
    public Selectable GetNext()
    {
        system = EventSystem.current;
        var r = GetDown();
        return r == null ? GetRight() : r;
    }
    public Selectable GetNext(Selectable s)
    {
        // With no Selectable given, this falls back to the current selection through GetDown and
        // then GetRight.
        if (s == null) return GetNext();
        system = EventSystem.current;
        // Explicit links take priority: down is preferred, then right, and no automatic search
        // runs even if both are null.
        if (s.navigation.mode == Navigation.Mode.Explicit)
        {
            if (s.navigation.selectOnDown != null) return s.navigation.selectOnDown;
            return s.navigation.selectOnRight;
        }
        else
        {
            var r = s.FindSelectableOnDown();
            return r == null ? s.FindSelectableOnRight() : r;
        }
    }
    public Selectable GetPrevious()
    {
        system = EventSystem.current;
        var r = GetUp();
        return r == null ? GetLeft() : r;
    }
    public Selectable GetPrevious(Selectable s)
    {
        if (s == null) return GetPrevious();
        system = EventSystem.current;
        if (s.navigation.mode == Navigation.Mode.Explicit)
        {
            if (s.navigation.selectOnUp != null) return s.navigation.selectOnUp;
            return s.navigation.selectOnLeft;
        }
        else
        {
            var r = s.FindSelectableOnUp();

            return r == null ? s.FindSelectableOnLeft() : r;
        }
    }
    public Selectable GetDown()
    {
        system = EventSystem.current;
        if (system.currentSelectedGameObject == null) return null;
        return system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();
    }
    public Selectable GetRight()
    {
        system = EventSystem.current;
        if (system.currentSelectedGameObject == null) return null;
        return system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnRight();
    }
    public Selectable GetLeft()
    {
        system = EventSystem.current;
        if (system.currentSelectedGameObject == null) return null;
        return system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnLeft();
    }
    public Selectable GetUp()
    {
        system = EventSystem.current;
        if (system.currentSelectedGameObject == null) return null;
        return system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnUp();
    }

    public void Select(Selectable next)
    {
        system = EventSystem.current;
        if (next == null) return;


        var field = next.GetComponent<InputField>();

        if (field != null) field.OnPointerClick(new PointerEventData(system));  //if it's an input field, also set the text caret

        if (field != null)
            field.OnPointerClick(new PointerEventData(system));

        // Selecting through the EventSystem fires deselect and select events on the old and new
        // objects.
        system.SetSelectedGameObject(next.gameObject, new BaseEventData(system));
    }
}
