/*
 * Holds the animator, renderer and placeholder references that a costume model supplies.
 */
using UnityEngine;


public class PlayerModel : MonoBehaviour
{
	public Animator animator;
	public Renderer mainRenderer;
	public Transform grabbableObjectPlaceholder;
}
