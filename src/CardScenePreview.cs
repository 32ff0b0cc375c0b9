/*
 * A presentation state context type with no members of its own.
 */
using Lorrorio.Unity.PresentationManager;

public class CardScenePreview : PresentationStateContext
{
}
