/// <summary>
/// An object used with a single press of the interaction button (terminals, gadget portals):
/// subclasses override CanInteract and OnInteractionButtonDown. The player needs a plain
/// InteractableObjectHandler whose targetType is "GenericInterctableObject" (spelled so); it
/// handles the direct subclasses and forwards both calls to them.
/// </summary>
public class GenericInterctableObject : InteractableObject
{
}
