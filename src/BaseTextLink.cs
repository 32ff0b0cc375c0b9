/*
 * Turns clicks on TextMeshPro link tags into calls to the subclass's OnClickUrl, and passes every
 * other pointer event on so the text does not swallow it. A click is hit-tested against the text's
 * links: a hit supplies the link's ID and rectangle, while a miss is forwarded, like down and up
 * events, to the assigned handler object or else to the parent.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(TextMeshProUGUI))]
public abstract class BaseTextLink : UIBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
  [SerializeField]
  private GameObject m_pOptionalClickHandler;

  private TextMeshProUGUI textMesh;

  public abstract void OnClickUrl( string sLinkID, PointerEventData eventData, Rect hitRect );

  /// <summary>
  /// Subclasses that override Awake must call this, since every handler reads textMesh.
  /// </summary>
  protected override void Awake()
  {
    textMesh = GetComponent<TextMeshProUGUI>();
  }

  public void OnPointerClick( PointerEventData eventData )
  {
    Rect hitRect;
    int linkIndex = TMP_TextUtilities.FindIntersectingLink( textMesh, eventData.position, eventData.pressEventCamera, out hitRect );
    if( linkIndex > -1 )
    {
      string sLinkID = textMesh.textInfo.linkInfo[linkIndex].GetLinkID();
      OnClickUrl( sLinkID, eventData, hitRect );
    }
    else
    {
      ExecuteEvents.ExecuteHierarchy( GetHandleEventTarget(), eventData, ExecuteEvents.pointerClickHandler );
    }
  }

  public void OnPointerDown( PointerEventData eventData )
  {
    ExecuteEvents.ExecuteHierarchy( GetHandleEventTarget(), eventData, ExecuteEvents.pointerDownHandler );
  }

  public void OnPointerUp( PointerEventData eventData )
  {
    ExecuteEvents.ExecuteHierarchy( GetHandleEventTarget(), eventData, ExecuteEvents.pointerUpHandler );
  }

  private GameObject GetHandleEventTarget()
  {
    if( m_pOptionalClickHandler == null )
    {
      return transform.parent.gameObject;
    }

    return m_pOptionalClickHandler;
  }

  protected TextMeshProUGUI GetTextMesh()
  {
    return textMesh;
  }
}
