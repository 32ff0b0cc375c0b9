/*
 * Points a tutorial arrow at a support card. SetCardId finds the first player whose battlefield
 * holds the support with the given static ID and gets that card's point from the same player's
 * board. SetArrowPoint then maps the point onto the pointer's local position.
 */
using UnityEngine;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Context;
using PRIDEREN.Service;
using PRIDEREN.View;

namespace PRIDEREN.View
{
    public class UGUITutorialPointToSupportView : UGUITutorialPopupGenericView
    {        
        [SerializeField] private Vector3 m_vStart;
        [SerializeField] private Vector3 m_vStep;

        public Transform m_tContentPointer;

        public void SetCardId(string sId)
        {
        	// Stays null if no player has the support, and SetArrowPoint then leaves the pointer
        	// where it is.
        	Point pFinalPoint = null;
			foreach(PlayerController controller in GameController.Instance.GetPlayerControllers())
			{
				Support support = controller.BattlefieldController.GetSupportByStaticID(sId);
				if(null != support)
				{
					pFinalPoint = controller.BoardController.GetSupportPoint(support.Card);
					break;
				}
			}
			SetArrowPoint(pFinalPoint);
        }
        

        public void SetArrowPoint(Point pBoardPoint)
        {
        	if(null != pBoardPoint)
        	{
        		if(null != m_tContentPointer)
        		{
        			Vector3 vPosition = m_tContentPointer.localPosition;
		            // This is a linear mapping with m_vStep as the position of point 1. For
		            // example, start (10,20), step (60,50) and point (2,3) give x = 10+50*2 = 110
		            // and y = 20+30*3 = 110; z is kept.
		            vPosition.x = m_vStart.x + ((m_vStep.x - m_vStart.x) * pBoardPoint.X);
		            vPosition.y= m_vStart.y + ((m_vStep.y - m_vStart.y) * pBoardPoint.Y);
		            
		            m_tContentPointer.localPosition = vPosition;
        		}
        	}
        }
    }
}
