using UnityEngine;


namespace Tlmn {
	/// <summary>
	/// Builds a card face from child sprites. The suit picks the sprite prefix, and the rank picks
	/// the number sprite and the centre picture.
	/// </summary>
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
			
			int depth = (int)gameObject.GetComponent<UISprite>().depth ;
			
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
			// Suits 2 and 3 use the "o" letter in the number sprite names. Suits 0 and 1 keep "d".
			switch(suit){
				case 0:
				tencach = tencach+ "bich";
				break;
				case 1:
				tencach = tencach+ "tep";
				break;
				case 2:
				tencach = tencach+ "ro";
				 chu = "o";
				break;
				case 3:
				tencach = tencach+ "co";
				chu = "o";
				break;
			}
			
			ChatBe.spriteName = tencach+"-b";
			
			string so = "";
			
			switch(rank){
				
				case 12:
					so = "2";
				break;
				case 11:
					so = "A";
				break;
				case 10:
					so = "K";
				break;
				case 9:
					so = "Q";
				break;
				case 8:
					so = "J";
				break;
				case 7:
					so = "10";
				break;
				case 6:
					so = "9";
				break;
				case 5:
					so = "8";
				break;
				case 4:
					so = "7";
				break;
				case 3:
					so = "6";
				break;
				case 2:
					so = "5";
				break;
				case 1:
					so = "4";
				break;
				case 0:
					so = "3";
				break;
					
					
					
			}
			So.spriteName = so + chu;
			
			// Jack, queen and king (ranks 8 to 10) keep the picture sprite. Every other rank keeps
			// the large suit sprite. The unused sprite is destroyed, which is why colorTint and
			// updateDepth check both for null.
			if(rank < 8 || rank ==12 || rank == 11){
				NGUITools.Destroy(DauNguoi);
				ChatTo.spriteName = tencach ;
			}else{
				NGUITools.Destroy(ChatTo);
				 DauNguoi.spriteName = "card_" + so + "_" + chu;
			}
			
			
			
			
				
		}
		

	}
}
