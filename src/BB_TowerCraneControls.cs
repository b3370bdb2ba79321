/*
 * Moves the tower crane each frame from four cross-platform input axes: the trolley along the jib,
 * the tower's spin, the hook's height and the whole crane's travel along world z. Two raycasts
 * gate an automatic lift. While nothing on layer 14 lies below the crane, each layer 13 collider
 * found upward from below the hook pushes the hook up, and the hook's height is then clamped to 13
 * to 41.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class BB_TowerCraneControls : MonoBehaviour 
{
	public GameObject TowerBase;
	public GameObject HookBase;
	public GameObject Hook;

	private float Vert2;
	private float Hor2;
	private float VertHook;
	private float Moving;

	/// <summary>
	/// Tracks trolley position at one tenth of its translation, so the 9.3 to 10.4 range allows
	/// about 11 units of travel. The bound is checked before each step, so one frame can pass it
	/// slightly.
	/// </summary>
	public float HookBaseLimit = 10f;

	float HookBaseLimit_Max = 10.4f;
	float HookBaseLimit_Min = 9.3f;

	public float Offset;

	private bool PlacedPiece = false;

	void Start ()
	{

	}

	void Update ()
	{
		Vert2 = CrossPlatformInputManager.GetAxis("Vertical2");
		


		if((Vert2 > 0 && HookBaseLimit > HookBaseLimit_Min) || (Vert2 < 0 && HookBaseLimit < HookBaseLimit_Max))
		{
			HookBase.transform.Translate(-Vector3.up * Vert2 * Time.deltaTime * 10f,Space.Self);
			HookBaseLimit -= Vert2 * Time.deltaTime;
		}


		Hor2 = CrossPlatformInputManager.GetAxis("Horizontal2");
		TowerBase.transform.Rotate (Vector3.up * Hor2 * Time.deltaTime * 40f, Space.World);

		VertHook = CrossPlatformInputManager.GetAxis("VerticalHookPosition");
		
		if((VertHook > 0 && Hook.transform.position.y < 41f) || (VertHook < 0 && Hook.transform.position.y > 13f))
		{
			Hook.transform.Translate(Vector3.up * VertHook * Time.deltaTime * 10, Space.World);
		}

		RaycastHit[] hookHits = Physics.RaycastAll(Hook.transform.position - Vector3.up*Offset, Vector3.up, 100);
		RaycastHit[] craneHits = Physics.RaycastAll(transform.position, Vector3.down, 100);


		PlacedPiece = false;
		for(int j =0; j < craneHits.Length; j++)
		{
			if(craneHits[j].collider.gameObject.layer == 14) PlacedPiece = true;
		}

		for(int i =0; i < hookHits.Length; i++)
		{

			if(hookHits[i].collider.gameObject.layer == 13 && !PlacedPiece)
			{
				// Runs once per matching hit, so two layer 13 colliders push the hook up twice as
				// fast.
				Hook.transform.Translate (Vector3.up * 10f * Time.deltaTime, Space.World);
			}
		}

		if(Hook.transform.position.y >41) Hook.transform.position = new Vector3(Hook.transform.position.x, 41, Hook.transform.position.z);
		if(Hook.transform.position.y <13) Hook.transform.position = new Vector3(Hook.transform.position.x, 13, Hook.transform.position.z);
		
		
		Moving = CrossPlatformInputManager.GetAxis("Moving");
		
		
		if((Moving > 0 && transform.position.z < 416) || (Moving < 0 && transform.position.z > 385))
		{
			transform.Translate (Vector3.forward * Moving * Time.deltaTime * 10, Space.World);
		}
	}
}
