using UnityEngine;

public class ResizeBackground : MonoBehaviour {

	void Start () 
	{
		SpriteRenderer sr = GetComponent<SpriteRenderer>();

		if(sr == null) return;

		transform.localScale = new Vector2(1, 1); //robie skale na poczatek 1

		float width = sr.sprite.bounds.size.x;
		float height = sr.sprite.bounds.size.y;

		float worldScreenHeight = Camera.main.orthographicSize * 2f; //uzyskuje ilosc unitsow jak wysoki jest ekran
		float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width; //uzyskuje ilosc taka sama jak wyzej na width
		
		Vector2 tmp = transform.localScale; //tymczasowy holder dla skali
		// Width and height are scaled separately, so the aspect ratio is not kept. With
		// orthographicSize 5 at 1920x1080, the screen is 17.78 by 10 units.
		tmp.x = worldScreenWidth / width;		
		transform.localScale = tmp; 

		Vector2 tmp2 = transform.localScale; //tymczasowy holder dla skali
		tmp2.y = worldScreenHeight / height;
		transform.localScale = tmp2;
	}
}
