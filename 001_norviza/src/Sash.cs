/*
 * Draws a trailing ribbon behind the player with a LineRenderer. In UpdateMotion, point 0 follows
 * the player, and each later point sits 20 × scaleX left of the point before it and eases 60% of
 * the way toward that point's y. DrawStart stacks every point on the player and turns updates on,
 * and ClearFromScreen parks them at (-1000, -1000) and turns updates off. Start allocates the
 * points, so it has to run before Init or DrawStart.
 */
using UnityEngine;

public class Sash : MonoBehaviour {
	public bool isUseColor = false;
	public Color c1 = Color.yellow;
	public Color c2 = Color.red;

	public int lengthOfLineRenderer;
	Vector3[] points;
	public LineRenderer lineRenderer;
	float _g, _dtx, _drx, _dry;
	
	string _type;
	Player _player;
	bool _enabled = false;
	
	
	void Start () {

		if (isUseColor) {
		}

		lineRenderer.SetVertexCount(lengthOfLineRenderer);
		points = new Vector3[lengthOfLineRenderer];
		
		ClearFromScreen();
	}
	
	public void Init(Player player_p) {
		_player = player_p;
		ClearFromScreen();
	}
	
	public void UpdateMotion() {
		if (_enabled) {
			
			points[0].x = _player.x;
			points[0].y = _player.y;
			
			lineRenderer.SetWidth(60*(float)_player.scaleY, 60*(float)_player.scaleY);
			lineRenderer.SetPosition(0, points[0]);
			
			// Going from tail to head means each point reads its predecessor's y from the previous
			// frame, which gives the trailing lag; a y of 10 following 0 becomes 4.
			for (int i=lengthOfLineRenderer-1; i>0; i--) {
				points[i].x = points[i-1].x - 20*(float)_player.scaleX;
				points[i].y = points[i].y + (points[i-1].y - points[i].y)*0.6f;
				
			}
			
			lineRenderer.SetPosition(0, points[0]);
			
			for (int i=lengthOfLineRenderer-1; i>0; i--) {
				lineRenderer.SetPosition(i, points[i]);
			}
		}
	}
	
	public void DrawStart() {
		_enabled = true;
		
		for (int i=0; i<points.Length; i++) {
			points[i].x = _player.x;
			points[i].y = _player.y;
			
			lineRenderer.SetPosition(i, points[i]);
		}
	}
	
	public void ClearFromScreen() {
		_enabled = false;
		
		for (int i=0; i<points.Length; i++) {
			points[i].x = -1000;
			points[i].y = -1000;
			
			lineRenderer.SetPosition(i, points[i]);
		}
		
	}
	
	
}
