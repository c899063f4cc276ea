/*
 * A Unity component for one placeable building piece, taking it from ghost preview to planted part
 * to removal. While unplaced, FixedUpdate tints it blue or red from CanBePlaced, and Join turns
 * and moves it so one of its joints meets a target joint. Plant fixes it in the "Building" object,
 * pairs its joints with overlapping joints of other parts, links its stability nodes and computes
 * its floor and stability. Activate and Delete undo those pairings, and stability changes spread
 * recursively through stability nodes, deleting parts that fall to 0.05 or below. Material swaps
 * between ghost, solid, stability and transparent looks follow GameController's view flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BuildingPart : MonoBehaviour {
	[SerializeField]
	public BuildingPartType PartType;
	[SerializeField]
	public MaterialType materialType;
	[SerializeField]
	public Joint[] connections;
	[SerializeField]
	protected bool placed;
	[SerializeField]
	protected bool snapped;
	[SerializeField]
	protected float rotateAmount = 90f;
	[SerializeField]
	protected bool canBeRotated;
	[SerializeField]
	protected bool canBePlacedEverywhere;
	[SerializeField]
	public float OffsetY;
	[SerializeField]
	private Material ghostMaterial;
	[SerializeField]
	private Material stabilityMaterial;
	[SerializeField]
	private Material[] materialsTypes;
	[SerializeField]
	public int floor;
	[SerializeField]
	public bool AllowMaterialChange;
	/// <summary>
	/// Captured in Awake from the renderer's own material, and restored by SetSolidMaterial and
	/// SetNormalView when AllowMaterialChange is false.
	/// </summary>
	private Material defaultMaterial;
	[SerializeField]
	private GameObject Codelock;
	[SerializeField]
	private bool DefaultCodelock = true;
	[SerializeField]
	public float stability;
	[SerializeField]
	[Range(0f, 1f)]
	private float stabilityCoefficient = 0.7f;
	private List<StabilityNode> stabilityNodes;
	private List<Collider> colliders;
	private bool inCollision;
	private List<BuildingPartComponent> components;
	private CollisionController collisionController;
	[SerializeField]
	private float snapDelay = 0.2f;
	/// <summary>
	/// Counts down in Update only while the part is unplaced; while it is above zero, IsSnapped
	/// ignores being set to false.
	/// </summary>
	private float currentSnapDelay;
	/// <summary>
	/// Caches child joints, stability nodes, components (inactive ones included) and own colliders,
	/// which Plant, Activate, Delete and the material methods all depend on.
	/// </summary>
	protected void Awake() {
		defaultMaterial = GetComponent<MeshRenderer>().material;
		connections = GetComponentsInChildren<Joint>();
		stabilityNodes = GetComponentsInChildren<StabilityNode>().ToList();
		components = GetComponentsInChildren<BuildingPartComponent>(true).ToList();
		colliders = GetComponents<Collider>().ToList();
		collisionController = GetComponentInChildren<CollisionController>();
		if (DefaultCodelock == false)	{
			if (Codelock != null) {
				Codelock.SetActive(false);
			}
		}
	}

	private void Update() {
		if (currentSnapDelay > 0 && IsPlaced == false) {
			currentSnapDelay -= Time.deltaTime;
		}
	}

	public bool IsSnapped {
		get {
			return snapped;
		}
		// Setting true restarts the delay, and false is refused until it runs out. With the
		// default 0.2, a snap lost 0.1 seconds after snapping keeps the part snapped.
		set {
			if (value) {
				currentSnapDelay = snapDelay;
			} else {			
				if (currentSnapDelay > 0) {
					return;
				}
			}
			snapped = value;
		}
	}

	public bool InCollision {
		get {
			return inCollision;
		}
		set {			
			inCollision = value;
		}
	}

	public bool CanBeRotated {
		get {
			return canBeRotated;
		}
		set {
			canBeRotated = value;
		}
	}

	public float RotateAmount {
		get {
			return rotateAmount;
		}
	}

	public bool IsPlaced {
		get {
			return placed;
		}
		set {
			placed = value;
		}
	}

	public bool CanBePlacedEverywhere {
		get {
			return canBePlacedEverywhere;
		}
	}

	/// <summary>
	/// Recolors the preview every physics step at 0.3 alpha, so the tint follows CanBePlaced as
	/// snap or collision state changes.
	/// </summary>
	protected void FixedUpdate() {
		if (placed == false) {
			if (CanBePlaced()) {
				Color blue = new Color(Color.blue.r, Color.blue.g, Color.blue.b, 0.3f);
				GetComponent<MeshRenderer>().material.color = blue;
			} else {
				Color red = new Color(Color.red.r, Color.red.g, Color.red.b, 0.3f);
				GetComponent<MeshRenderer>().material.color = red;
			}
		}
	}

	/// <summary>
	/// Chooses its own joint by three filters: it must accept the target part's type, it must have
	/// the complementary type (Both to Both, own Male to a Female target, own Female to a Male
	/// target), and it must be the closest to the target joint. First throws when nothing matches.
	/// </summary>
	public virtual void Join(Joint joint) {
		IsSnapped = true;
		Joint ownJoint = null;
		if (joint.Type == JoinType.Both) {
			ownJoint = connections.Where(x => x.JoinsTo.Contains(joint.ParentBuildingPart.GetComponent<BuildingPart>().PartType))
				.Where(x => x.Type == JoinType.Both).OrderBy(x => Vector3.Distance(x.transform.position, joint.transform.position)).First();
		} else if (joint.Type == JoinType.Female) {
			ownJoint = connections.Where(x => x.JoinsTo.Contains(joint.ParentBuildingPart.GetComponent<BuildingPart>().PartType))
				.Where(x => x.Type == JoinType.Male).OrderBy(x => Vector3.Distance(x.transform.position, joint.transform.position)).First();
		} else if (joint.Type == JoinType.Male) {
			ownJoint = connections.Where(x => x.JoinsTo.Contains(joint.ParentBuildingPart.GetComponent<BuildingPart>().PartType))
				.Where(x => x.Type == JoinType.Female).OrderBy(x => Vector3.Distance(x.transform.position, joint.transform.position)).First();
		}
		var directions = new List<Vector3>(){
			Vector3.down, Vector3.up
		};
		// For up or down joint directions, which give no horizontal heading, the part's forward is
		// used instead, and the target side uses the parent's reversed forward.
		var ownDirection = ownJoint.DirectionFromCenter.normalized.Contained(directions) ? ownJoint.ParentBuildingPart.transform.forward : ownJoint.DirectionFromCenter.normalized;
		var targetDirection = joint.DirectionFromCenter.normalized.Contained(directions) ? joint.ParentBuildingPart.transform.forward * -1 : joint.DirectionFromCenter.normalized;
		// Floors, floor frames, floor triangles and roofs snapping to a vertical joint face the
		// parent's forward or its reverse, depending on the sign of the dot product, that is,
		// which side of the parent this part sits on.
		if (joint.DirectionFromCenter.normalized.Contained(directions) && new BuildingPartType[] { 
				BuildingPartType.Floor, BuildingPartType.FLoorFrame, BuildingPartType.FloorTriangle, BuildingPartType.Roof
			}.Contains(PartType)) {
			var dir = transform.position - joint.ParentBuildingPart.transform.position;
			var dot = Vector3.Dot(dir, joint.ParentBuildingPart.transform.forward);
			if (dot > 0) {
				targetDirection = joint.ParentBuildingPart.transform.forward;
			} else {
				targetDirection = joint.ParentBuildingPart.transform.forward * -1;
			}
		}
		// The 180 degrees is added to the XZ signed angle so the two joint directions end up
		// opposite. If own and target directions start equal, the angle is 0 and the part turns
		// 180 degrees.
		float signedAngle = Vector2.SignedAngle(new Vector2(targetDirection.x, targetDirection.z), new Vector2(ownDirection.x, ownDirection.z)) + 180;
		transform.rotation = Quaternion.Euler(
								transform.rotation.eulerAngles.x,
								transform.rotation.eulerAngles.y + signedAngle,
								transform.rotation.eulerAngles.z
							);
		// Parent centre plus the parent's joint offset plus the own joint's offset to centre. If
		// this lands exactly on the parent's centre, the own joint's outward offset is used
		// instead, so the part is not placed inside the parent.
		Vector3 newPosition = joint.ParentBuildingPart.transform.position + joint.DirectionFromCenter + ownJoint.DirectionToCenter;
		if (newPosition == joint.ParentBuildingPart.transform.position) {
			transform.position = joint.ParentBuildingPart.transform.position + joint.DirectionFromCenter + ownJoint.DirectionFromCenter;
		} else {
			transform.position = newPosition;
		}
	}

	/// <summary>
	/// The order matters: joints are paired first, then stability nodes are linked, then floor and
	/// stability are computed. Passing false leaves the stability calculation to the caller.
	/// </summary>
	public virtual void Plant(bool calculateStability = true) {
		placed = true;
		snapped = true;
		// Part types from LargeWoodenBox on keep their solid material in transparent view.
		if (GameController.GetInstance().transparentView && PartType < BuildingPartType.LargeWoodenBox) {
			SetTransparentView();
		} else {
			SetSolidMaterial();
		}
		var building = GameObject.Find("Building");
		transform.SetParent(building.transform);
		// First pass: each own joint is paired both ways with the nearest free, complementary
		// joint of another part within 0.1 units, and both joints must accept the other's part
		// type.
		connections.ToList().ForEach(x => {
			var cols = Physics.OverlapSphere(x.transform.position, 0.1f);

			var connection = cols.Select(y => y.GetComponent<Joint>()).Where(y => y != null).
				Where(y => y.JoinTo == null).Where(y => {
					if ((x.Type == JoinType.Both && y.Type == JoinType.Both) || (x.Type == JoinType.Female && y.Type == JoinType.Male) ||
						(x.Type == JoinType.Male && y.Type == JoinType.Female)) return true;
					return false;
				}).Where(y => y.ParentBuildingPart != gameObject).Where(y => y.JoinsTo.Contains(x.ParentBuildingPart.GetComponent<BuildingPart>().PartType) && x.JoinsTo.Contains(y.ParentBuildingPart.GetComponent<BuildingPart>().PartType))
				.Where(y => Vector3.Distance(x.transform.position, y.transform.position) < .1f).OrderBy(y =>
				Vector3.Distance(x.transform.position, y.transform.position)).FirstOrDefault();

			if (connection != null) {
				connection.JoinTo = x;
				x.JoinTo = connection;
			}
		});
		// Second pass: if another part has a joint of the same non-Both type at the same spot,
		// whose JoinsTo is a subset of this joint's, and this joint stayed unpaired, this joint is
		// hidden. This leaves one of two equivalent coincident joints active.
		connections.ToList().ForEach(x => {
			var cols = Physics.OverlapSphere(x.transform.position, 0.1f);
			var joinable = cols.Select(y => y.GetComponent<Joint>()).Where(y => y != null).Where(y => y.ParentBuildingPart != gameObject)
				.Where(y => y.Type != JoinType.Both).Where(y => y.Type == x.Type).Where(y => !y.JoinsTo.Except(x.JoinsTo).Any())
				.Where(y => Vector3.Distance(x.transform.position, y.transform.position) < .1f).OrderBy(y =>
				Vector3.Distance(x.transform.position, y.transform.position)).FirstOrDefault();
			if (joinable != null && x.JoinTo == null) {
				x.gameObject.SetActive(false);
			}
		});
		// Stability nodes are connected before the stability calculation, because that calculation
		// reads their ConnectedTo links.
		stabilityNodes.ForEach(x => {
			x.CalculateConnection();
		});
		CalculateFloor();
		if (calculateStability) {
			CalculateStability(null);
		}
		// Re-enabled by Activate when the part goes back to preview.
		if (collisionController != null) {
			collisionController.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Returns a planted part to ghost preview by unpairing joints on both sides, re-showing hidden
	/// joints and unlinking stability nodes.
	/// </summary>
	public void Activate() {
		placed = false;
		SetMaterial(ghostMaterial);
		connections.Where(x => x.JoinTo != null).ToList().ForEach(x => {
			x.JoinTo.Disconnect();
			x.Disconnect();
		});
		connections.ToList().ForEach(x => {
			x.gameObject.SetActive(true);
		});
		stabilityNodes.Where(x => x.ConnectedTo != null).ToList().ForEach(x => {
			// The neighbour is read before Disconnect so it can still be recalculated after the
			// link is gone.
			var bp = x.ConnectedTo.ParentBuildingPart;
			x.Disconnect();
			if (bp != null) { 
				bp.CalculateStability(null);
			}
		});

		if (collisionController != null) {
			collisionController.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// The guard flag is set before anything else, because recalculating neighbours can lead back
	/// into Delete for this same part.
	/// </summary>
	public virtual void Delete(DestroyCommand command) {
		if (BeingDestroyed) {
			return;
		}
		beingDestroyed = true;
		GameController.GetInstance().SpawnDestroyEffect(transform.position);
		placed = false;
		// Reactivates hidden joints of paired neighbours that sit within 0.1 of this part's
		// joints, so they can take snaps again once this part is gone.
		connections.Where(x => x.JoinTo != null).SelectMany(x => x.JoinTo.ParentBuildingPart.GetComponent<BuildingPart>().connections).
			Where(x => x.gameObject.activeSelf == false).Where(x => connections.Any(y => Vector3.Distance(y.transform.position, x.transform.position) < 0.1f)).ToList().ForEach(x => {
				x.gameObject.SetActive(true);
			});
		connections.Where(x => x.JoinTo != null).ToList().ForEach(x => {
			x.JoinTo.Disconnect();
			x.Disconnect();
		});
		connections.ToList().ForEach(x => {
			x.gameObject.SetActive(true);
		});
		// Collects the parts on both ends of each stability node before disconnecting; a part may
		// appear more than once and is then recalculated more than once.
		List<BuildingPart> neighbours = new List<BuildingPart>();
		stabilityNodes.ToList().ForEach(x => {
			if (x.ConnectedTo != null) {
				neighbours.Add(x.ConnectedTo.ParentBuildingPart);
			}
			neighbours.AddRange(x.ConnectionFrom.Where(y => y.ParentBuildingPart != null).Select(y => y.ParentBuildingPart).ToList());
			x.Disconnect();
		});

		// The parts that touched this one are recalculated later on the main thread, through the
		// Dispatcher's queue, since they and their renderers may only be touched there.
		UnityToolbag.Dispatcher.InvokeAsync(() => neighbours.ForEach(y => y.CalculateStability(command)));
		Destroy(gameObject);
	}
	private bool beingDestroyed;

	public bool BeingDestroyed {
		get {
			return beingDestroyed;
		}
	}

	/// <summary>
	/// Shows the part as a white ghost at alpha 81 and passes that material to its components.
	/// </summary>
	public void Select() {
		SetMaterial(ghostMaterial);
		GetComponent<MeshRenderer>().material.color = new Color32(255, 255, 255, 81);
		if (components != null && components.Any()) {
			var mat = GetComponent<MeshRenderer>().material;
			components.ForEach(x => {
				x.SetMaterial(mat);
			});
		}
	}

	public void Deselect() {
		SetSolidMaterial();
		if (GameController.GetInstance().SolidView == false) {
			SetStabilityColor();
		}
	}
	/// <summary>
	/// Foundations and foundation triangles above y 0.2, and foundation steps above y 1, are
	/// rejected. Otherwise the part needs to be snapped or freely placeable, and not in collision.
	/// </summary>
	public virtual bool CanBePlaced() {
		if (new[] { BuildingPartType.Foundation, BuildingPartType.FoundationTriangle }.Contains(PartType)) {
			if (transform.position.y > 0.2f) { // magic numbers
				return false;
			}
		}
		if (PartType == BuildingPartType.FoundationSteps) {
			if (transform.position.y > 1f) { // magic numbers
				return false;
			}
		}
		return (canBePlacedEverywhere || IsSnapped) && !inCollision;
	}

	protected void SetMaterial(Material material) {
		GetComponent<MeshRenderer>().material = material;
	}

	public virtual void SetGhostMaterial() {
		materialType = MaterialType.None;
		SetMaterial(ghostMaterial);
		if (components != null && components.Any()) {
			var mat = GetComponent<MeshRenderer>().material;
			components.ForEach(x => {
				x.SetMaterial(mat);
			});
		}
	}

	/// <summary>
	/// A None material type is first replaced by the active one. materialsTypes is indexed by the
	/// enum value minus one, so slot 0 holds the material for value 1.
	/// </summary>
	public virtual void SetSolidMaterial() {
		if (AllowMaterialChange) {
			materialType = materialType == MaterialType.None ? GameController.GetInstance().ActiveMaterialType : materialType;
			SetMaterial(materialsTypes[(int)materialType - 1]);
		} else {
			SetMaterial(defaultMaterial);
		}
		if (components != null && components.Any()) {
			components.ForEach(x => {
				x.SetDefaultMaterial();
			});
		}
	}

	/// <summary>
	/// Bands are checked from the top with strict comparisons. For example, 0.12 is orange because
	/// it is above 0.1 but not above 0.16, and exactly 0.07 is black.
	/// </summary>
	public virtual void SetStabilityColor() {
		SetMaterial(stabilityMaterial);
		Color color;
		if (stability > 0.4f) {
			color = Color.green;
		} else if (stability > 0.16f) {
			color = new Color32(255, 255, 0, 255);
		} else if (stability > 0.1f) {
			color = new Color32(255, 153, 0, 255);
		} else if (stability > 0.07f) {
			color = Color.red;
		} else {
			color = Color.black;
		}
		GetComponent<MeshRenderer>().material.color = color;
		if (components != null && components.Any()) {
			var mat = GetComponent<MeshRenderer>().material;
			components.ForEach(x => {
				x.SetMaterial(mat);
			});
		}
	}

	public void BeginDrag() {
		// Layer 2 is Unity's built-in Ignore Raycast layer, so raycasts pass through the part
		// while it is dragged.
		gameObject.layer = 2;
	}

	public void EndDrag() {
		gameObject.layer = 0;
	}

	public void CalculateFloor() {
		// Assumes two units per floor: y 3.9 gives floor 1, and y -0.5 gives floor -1.
		floor = (int)Mathf.Floor(transform.position.y / 2f);
	}

	/// <summary>
	/// Foundations are fixed at 1. Other parts take the In-node sum times the coefficient, plus a
	/// tenth of the InOut-node sum. Example: one In supporter at 1.0 and one InOut neighbour at 0.5
	/// give 0.7 + 0.05 = 0.75.
	/// </summary>
	public virtual void CalculateStability(DestroyCommand command) {
		if (BeingDestroyed) {
			return;
		}
		// With stability off, every part is 1, nothing is propagated and nothing is deleted.
		if (GameController.GetInstance().StabilityOn == false) {
			stability = 1;
			if (GameController.GetInstance().SolidView == false) {
				SetStabilityColor();
			}
			return;
		}
		if (new BuildingPartType[] { BuildingPartType.Foundation, BuildingPartType.FoundationSteps, BuildingPartType.FoundationTriangle }.Contains(PartType)) {
			stability = 1;
		} else {
			var connection = stabilityNodes.Where(x => x.NodeType == StabilityNodeType.In).Select(x => x.ConnectedTo).Where(x => x != null).Select(x => x.ParentBuildingPart.stability).OrderByDescending(x => x).Sum();

			var farConnection = stabilityNodes.Where(x => x.NodeType == StabilityNodeType.InOut).Select(x => x.ConnectedTo).Where(x => x != null).Select(x => x.ParentBuildingPart.stability).Sum();
			farConnection = farConnection * 0.1f;

			float newStability = connection * stabilityCoefficient + farConnection;
			// Neighbours are recalculated only when the value changed, which is what stops the
			// recursion. They are visited In first, then InOut, then Out.
			if (Mathf.Abs(newStability - stability) > 0) {
				stability = newStability;
				stabilityNodes.Where(x => x.NodeType == StabilityNodeType.In).Where(x => x.ConnectedTo != null).ToList().ForEach(x => {
					if (x.ConnectedTo != null) {
						x.ConnectedTo.ParentBuildingPart.CalculateStability(command);
					}
				});
				stabilityNodes.Where(x => x.NodeType == StabilityNodeType.InOut).Where(x => x.ConnectedTo != null).ToList().ForEach(x => {
					if (x.ConnectedTo != null) {
						x.ConnectedTo.ParentBuildingPart.CalculateStability(command);
					}
				});
				stabilityNodes.Where(x => x.NodeType == StabilityNodeType.Out).Where(x => x.ConnectedTo != null).ToList().ForEach(x => {
					if (x.ConnectedTo != null) {
						x.ConnectedTo.ParentBuildingPart.CalculateStability(command);
					}
				});
			}
		}
		// Parts at or below 0.05 are zeroed, registered with the command when one is given, and
		// deleted. Delete's guard makes any repeat call do nothing.
		if (stability <= 0.05f)	{
			stability = 0;
			UnityToolbag.Dispatcher.Invoke(() => {
				if (command != null)
				{
					command.RegisterBuildingPart(this);
				}
				Delete(command);
			});
		} else {
			if (GameController.GetInstance().SolidView == false)
			{
				UnityToolbag.Dispatcher.InvokeAsync(() => {
					SetStabilityColor();
				});
			}
		}
		
	}

	public bool HasCodelock {
		get {
			return Codelock != null;
		}
	}

	public bool IsCodeLockActive {
		get {
			return Codelock != null && Codelock.activeSelf;
		}
	}

	/// <summary>
	/// Does nothing when the part has no codelock object or it is already showing.
	/// </summary>
	public void AddCodelock() {
		if (Codelock == null) {
			return;
		}
		if (Codelock.activeSelf) {
			return; //already enabled
		}
		Codelock.SetActive(true);
	}

	public void RemoveCodelock() {
		if (Codelock == null) {
			return;
		}
		if (!Codelock.activeSelf) {
			return; //already disabled
		}
		Codelock.SetActive(false);

	}


	/// <summary>
	/// Turns off this object's own colliders and those of its components; only the solid branch of
	/// SetNormalView turns them back on.
	/// </summary>
	public void SetTransparentView() {
		SetMaterial(ghostMaterial);
		GetComponent<MeshRenderer>().material.color = new Color32(240, 240, 240, 15);
		if (components != null && components.Any()) {
			var mat = GetComponent<MeshRenderer>().material;
			components.ForEach(x => {
				x.SetMaterial(mat);
				x.DisableCollider();
			});
		}
		colliders.ForEach(x => {
			x.enabled = false;
		});
	}

	/// <summary>
	/// Chooses in order: stability colors when SolidView is off, then transparent view, then the
	/// solid material with components' and own colliders enabled again.
	/// </summary>
	public void SetNormalView() {
		if (GameController.GetInstance().SolidView == false) {
			SetStabilityColor();
		} else {
			if (GameController.GetInstance().transparentView) {
				SetTransparentView();
			} else {
				if (AllowMaterialChange) {
					materialType = materialType == MaterialType.None ? GameController.GetInstance().ActiveMaterialType : materialType;
					SetMaterial(materialsTypes[(int)materialType - 1]);
				} else {
					SetMaterial(defaultMaterial);
				}
				if (components != null && components.Any()) {
					components.ForEach(x => {
						x.SetDefaultMaterial();
						x.EnableCollider();
					});
				}
				colliders.ForEach(x => {
					x.enabled = true;
				});
			}
		}

	}

	/// <summary>
	/// Roofs pivot on their first Male joint, and First throws if a roof has none; all other parts
	/// pivot on their own position.
	/// </summary>
	public Vector3 RotateAroundPoint {
		get {
			return PartType == BuildingPartType.Roof ? connections.First(x => x.Type == JoinType.Male).transform.position: transform.position;
		}
	}
}
