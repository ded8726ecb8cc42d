/*
 * Editor gizmo marker that draws red, green and blue lines along its local x, y and z axes, scaled
 * by size, plus an icon named "Dummy_" followed by the enum name. CheckIcon keeps the serialized
 * name and number in step with icon. If the stored number still matches but the enum's name for it
 * differs from the stored name, icon is reset to the value whose name matches.
 */
using UnityEngine;

#pragma warning disable 0162

public class Dummy : MonoBehaviour
{
	public enum DummyIcon
	{
		Circle,
		Star,
		Flash,
		Pin,
		Pin1,
		Pin2,
		Pin3,
		
		None,
	}

	public DummyIcon icon;
	public float size = 1.0f;

	[HideInInspector] public string iconName = string.Empty;
	[HideInInspector] public int iconNumber = -1;

	private void OnDrawGizmos()
	{        
        CheckIcon();

		Gizmos.color = Color.red;
		// Each axis line is half of size long, e.g. 0.5 units for size 1, and TransformPoint makes
		// the lines follow rotation and scale.
		Gizmos.DrawLine(transform.position, transform.TransformPoint(0.5f*size*Vector3.right));

		Gizmos.color = Color.green;
		Gizmos.DrawLine(transform.position, transform.TransformPoint(0.5f*size*Vector3.up));

		Gizmos.color = Color.blue;
		Gizmos.DrawLine(transform.position, transform.TransformPoint(0.5f*size*Vector3.forward));

		if(icon != DummyIcon.None)
		{
			Gizmos.DrawIcon(transform.position, "Dummy_" + icon.ToString());
		}
	}
    
	private void CheckIcon()
	{
		if((int)icon != iconNumber)
		{
			iconNumber = (int)icon;
			iconName = icon.ToString();
		}
		else if(iconName != icon.ToString())
		{
			// If no value's name matches iconName, icon is left unchanged.
			foreach(DummyIcon v in EnumUtils.List<DummyIcon>())
			{
				if(v.ToString() == iconName)
				{
					icon = v;
				}
			}
		}
	}
}
