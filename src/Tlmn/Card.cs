/*
 * Drives one card's on-screen object. init fills the card values and builds the face sprites
 * through MakeCard, and reset and goToPot put the card back under the pot unclickable. pushOn and
 * pushOff move it up or down as the player taps it. Presses are reported to the Table singleton,
 * so its selection follows the selected flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Tlmn {
	
	public class Card : BaseCard  {
		
		#region unity defined variables //Unity fields.
		[SerializeField] private UISprite front;
		[SerializeField] private UISprite back;
		#endregion
		/// <summary>
		/// Target y of the last pushOn; pushOff lowers from here, so a pushOff with no earlier
		/// pushOn starts from 0.
		/// </summary>
		private float currentYpos = 0;

		private Transform parentPot = null;
		private bool selected = false;

		public Card(int rank, int suit) {
			init (suit, rank);
		}

		/// <summary>
		/// Base init runs first so the values and nameCard exist before the sprites are built;
		/// reset then shows the back and disables the collider.
		/// </summary>
		public void init(Transform parentPot, int suit, int rank) {
			init (suit, rank);
			front.GetComponent<MakeCard>().makeCard(suit, rank);
			this.parentPot = parentPot;
			reset ();
		}

		public void setSelected(bool isSelected){
			selected = isSelected;
		}
		public bool getSelected(){
			return selected;
		}
		
		public void colorTint(Color color) {
			front.GetComponent<MakeCard>().colorTint(color);
			front.color = color;
			back.color = color;
		}
		
		public void reset2() {
			front.transform.position = Vector3.one;
			back.transform.eulerAngles = Vector3.one;
		}

		public void reset() {
			colorTint (Color.white);
			gameObject.SetActive (true);
			showCard (false);
			enableButton (false);
			transform.parent = parentPot;
			transform.localScale = Vector3.one;
			transform.localPosition = Vector3.zero;	
			front.pivot = UIWidget.Pivot.Bottom;
			back.pivot = UIWidget.Pivot.Bottom;
			front.transform.eulerAngles = new Vector3(0,0,0);
			back.transform.eulerAngles = new Vector3(0,0,0);
		}

		/// <summary>
		/// Same placement as reset, plus a sound, but it leaves tint, active state and face
		/// visibility as they are.
		/// </summary>
		public void goToPot(AudioClip goToPotClip) {
			NGUITools.PlaySound (goToPotClip);
			enableButton (false);
			transform.parent = parentPot;
			transform.localScale = Vector3.one;
			transform.localPosition = Vector3.zero;	
			front.pivot = UIWidget.Pivot.Bottom;
			back.pivot = UIWidget.Pivot.Bottom;
			front.transform.eulerAngles = new Vector3(0,0,0);
			back.transform.eulerAngles = new Vector3(0,0,0);
		}
		
		private IEnumerator gotoPotS() {
			yield return new WaitForSeconds(0.1f);
			transform.parent = parentPot;
			yield break;
		}

		#region Unity function
		/// <summary>
		/// Only the press-down event acts; each press flips selection, so a card lifted by one tap
		/// is lowered by the next.
		/// </summary>
		private void OnPress(bool isPressed) {
			if (isPressed && !selected) { 
				pushOn();
				Table.getInstance ().addCardToPlay (this);
			}else if (isPressed && selected){
				pushOff ();
				Table.getInstance ().removeCardToPlay (this);
			}
		}
		#endregion

		public void pushOn(){
			// At local y 0 with a push distance of 20, the card tweens to 20 over 0.1 s, and
			// pushOff later tweens it back to 0.
			Vector3 topCard = new Vector3 (transform.localPosition.x, transform.localPosition.y + MainMenu.cardPushDistance() , transform.localPosition.z);
			currentYpos = topCard.y;
			TweenPosition.Begin(gameObject,0.1f, topCard);
			setSelected (true);
		}

		public void pushOff(){
			Vector3 belowCard = new Vector3 (transform.localPosition.x, currentYpos - MainMenu.cardPushDistance() , transform.localPosition.z);
			TweenPosition.Begin(gameObject,0.1f, belowCard);
			setSelected (false);
		}

		public void setDepth(int depth) {
			// front.depth must be set before updateDepth, which reads the depth from the front
			// sprite's own UISprite and copies it to the child sprites.
			front.depth = depth;
			front.GetComponent<MakeCard>().updateDepth();
			back.depth = depth;
		}

		public void setZ(float ab) {
			front.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, ab));
			back.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, ab));
		}

		public void calcCurve(float index, float angle, float offset){
			front.pivot = UIWidget.Pivot.Bottom;
			back.pivot = UIWidget.Pivot.Bottom;
			// Fan rotation: index 2 with angle -5 and offset 5 gives -5 degrees.
			front.transform.eulerAngles = new Vector3(0, 0, angle * index +offset);
			back.transform.eulerAngles = new Vector3(0, 0, angle * index+offset);

		}
		
		public void enableButton(bool enable) {
			// The 2D collider is what lets the card receive presses, so disabling it stops
			// OnPress.
			transform.GetComponent<BoxCollider2D>().enabled = enable;
		}

		public void showCard (bool show) {
			if(SPConstant.DEBUG) {
				show = true;
			}  
			front.gameObject.SetActive (show);
			back.gameObject.SetActive (!show);
			transform.localScale = Vector3.one;
		}

	}
}
