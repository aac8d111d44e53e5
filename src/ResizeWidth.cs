using UnityEngine;

public class ResizeWidth : MonoBehaviour {

	public bool isUp;
	public bool manualPos;
	
	void Start () 
	{
		SpriteRenderer sr = GetComponent<SpriteRenderer>();

		if(sr == null) return;

		float width = sr.sprite.bounds.size.x;
		float worldScreenHeight = Camera.main.orthographicSize * 2f; //uzyskuje ilosc unitsow jak wysoki jest ekran
		float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width; //uzyskuje ilosc taka sama jak wyzej na width
			
		Vector2 tmp = transform.localScale; //tymczasowy holder dla skali
		// Only x is scaled, and y keeps its original scale. Example: with a 17.78-unit-wide screen
		// and a 10-unit sprite, scale.x is 1.778.
		tmp.x = worldScreenWidth / width;		
		transform.localScale = tmp; 

		// With manualPos set, the position is left as placed in the scene.
		if(!manualPos)
		{
			if(this.isUp) //gora
			{
				Vector2 topRight = Camera.main.ScreenToWorldPoint(new Vector2(Camera.main.pixelWidth, Camera.main.pixelHeight)); //pobiera pozycje prawego gornego rogu
				Vector2 topLeft = Camera.main.ScreenToWorldPoint(new Vector2(0, 0)); //pobiera pozycje lewego dolnego rogu
				// x is the midpoint of the screen edges. y puts the sprite's pivot on the top edge
				// of the view.
				transform.position = new Vector2((topRight.x + topLeft.x) / 2, topRight.y);
			}
			else //dol
			{
				Vector2 bottomRight = Camera.main.ScreenToWorldPoint(new Vector2(Camera.main.pixelWidth, 0)); //pobiera pozycje prawego dolnego rogu
				Vector2 bottomLeft = Camera.main.ScreenToWorldPoint(new Vector2(0, 0)); //pobiera pozycje lewego dolnego rogu
				transform.position = new Vector2((bottomRight.x + bottomLeft.x) / 2, bottomRight.y);
			}
		}
	}
}
