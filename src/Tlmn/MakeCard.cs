/*
 * Builds a card face from NGUI sprites by composing sprite names from the suit and rank. makeCard
 * sets the corner suit and number sprites. It then keeps ChatTo for three through ten, aces and
 * deuces, or DauNguoi for jack, queen and king, and destroys the other one. colorTint and
 * updateDepth null-check both of those sprites because one of them is gone.
 */
using UnityEngine;


namespace Tlmn {
	public class MakeCard : MonoBehaviour {
		#region unity fields
		 [SerializeField] private UISprite ChatBe;
		[SerializeField] private  UISprite ChatTo;
		[SerializeField] private  UISprite DauNguoi;
		[SerializeField] private  UISprite So;

		#endregion
		
		public void colorTint(Color color){
			
			
			ChatBe.color = color;
			So.color = color;
			
			if(ChatTo!= null){
			
			ChatTo.color = color;
			}
			
			if(DauNguoi != null){
				DauNguoi.color = color;
			}
		}
		
		
		public void updateDepth(){
			
			// Takes its depth from the UISprite on this object, which Card sets first.
			int depth = gameObject.GetComponent<UISprite>().depth ;
			
			ChatBe.GetComponent<UISprite>().depth = depth;
			So.GetComponent<UISprite>().depth = depth;
			
			if(ChatTo!= null){
			
			ChatTo.GetComponent<UISprite>().depth = depth;
			}
			
			if(DauNguoi != null ){
				DauNguoi.GetComponent<UISprite>().depth =depth;
			}
		}
		
		public void makeCard(int suit,int rank){
			
			string tencach = "card-";
			string chu = "d";
			// Diamonds and hearts use the "o" letter in the number sprite names. Spades and clubs keep "d".
			switch(suit){
				case BaseCard.SPADES:
				tencach = tencach+ "bich";
				break;
				case BaseCard.CLUBS:
				tencach = tencach+ "tep";
				break;
				case BaseCard.DIAMONDS:
				tencach = tencach+ "ro";
				 chu = "o";
				break;
				case BaseCard.HEARTS:
				tencach = tencach+ "co";
				chu = "o";
				break;
			}
			
			ChatBe.spriteName = tencach+"-b";
			
			string so = "";
			
			switch(rank){
				
				case BaseCard.DEUCE:
					so = "2";
				break;
				case BaseCard.ACE:
					so = "A";
				break;
				case BaseCard.KING:
					so = "K";
				break;
				case BaseCard.QUEEN:
					so = "Q";
				break;
				case BaseCard.JACK:
					so = "J";
				break;
				case BaseCard.TEN:
					so = "10";
				break;
				case BaseCard.NINE:
					so = "9";
				break;
				case BaseCard.EIGHT:
					so = "8";
				break;
				case BaseCard.SEVEN:
					so = "7";
				break;
				case BaseCard.SIX:
					so = "6";
				break;
				case BaseCard.FIVE:
					so = "5";
				break;
				case BaseCard.FOUR:
					so = "4";
				break;
				case BaseCard.THREE:
					so = "3";
				break;
					
					
					
			}
			// King of hearts gives So Ko, ChatBe card-co-b and DauNguoi card_K_o; seven of spades
			// gives 7d, card-bich-b and ChatTo card-bich.
			So.spriteName = so + chu;
			
			// rank < JACK covers three through ten.
			if(rank < BaseCard.JACK || rank == BaseCard.DEUCE || rank == BaseCard.ACE){
				NGUITools.Destroy(DauNguoi);
				ChatTo.spriteName = tencach ;
			}else{
				NGUITools.Destroy(ChatTo);
				 DauNguoi.spriteName = "card_" + so + "_" + chu;
			}
			
			
			
			
				
		}
		

	}
}
