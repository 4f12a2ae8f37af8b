/*
 * A Unity property attribute holding an optional target property path, which is null when omitted.
 */
using UnityEngine;

public class ExpandableAttribute : PropertyAttribute
{
	public string TargetPropertyPath { get; private set; }

	public ExpandableAttribute(string targetPropertyPath = null)
	{
		TargetPropertyPath = targetPropertyPath;
	}
}
