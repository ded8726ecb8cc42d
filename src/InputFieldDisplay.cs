/*
 * Copies the input field's text into a separate label on every value change. It also copies once
 * at Start, so the two match before any edit.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputFieldDisplay : MonoBehaviour
{
    // References

    public InputField field;
    public Text displayField;

    // Events

    void Start() {
        field.onValueChanged.AddListener(a=>UpdateContent());
        UpdateContent();
    }

    // Methods

    void UpdateContent() {
        displayField.text = field.text;
    }
}
