/*
 * An empty component type with no members of its own.
 */
using UnityEngine;

public class ShowTypeSelectButtonBehavier : MonoBehaviour 
{
	
}
