/*
 * Aims the cannon from horizontal pointer drags and draws a bouncing guide line from its muzzle.
 * SystemUpdate runs HandlePointerAngle, which turns the cannon while the GameManager reports a
 * drag and redraws the line only when the rotation actually changed. GameSetting resets the aim,
 * loads the saved cannon's sprite and special type, then draws the first line. ShootLine casts
 * rays against walls, reflects them at each hit, clips the path to the guide length and hands the
 * points to m_WorldLine. m_LastRotation holds the aim that ShootController reads when it fires.
 */
using System.Collections.Generic;
using UnityEngine;
using geniikw.DataRenderer2D;

namespace UnityGame.Obrarex
{
	public class CannonController : IGameItem
	{
		[SerializeField] private Transform m_Cannon;
		[SerializeField] private Transform m_SpwanPoint;
		[SerializeField] private Transform m_LimitLinePos;

		[SerializeField] private SpriteRenderer m_CannonSprite;

		[SerializeField] private Quaternion m_LastRotation;

		[SerializeField] private WorldLine m_WorldLine;
		[SerializeField] public float m_ShootLineWidth;
		private bool m_IsShowLimitLine = false;

		/// <summary>
		/// The speed of rotating the cannon in the press state.
		/// </summary>
		public float m_RotationSensibility = 0.3f;
		/// <summary>
		/// The amount of Rotation Restrictions
		/// </summary>
		public float m_RotationLimitAngle = 70f;

		Ray2D m_Ray;
		List<Ray2D> m_Ray2Ds;
		int m_Ray2dIndex;
		RaycastHit2D m_RaycastHit;
		ContactFilter2D m_ContactFilter2D;
		Vector2 m_InDirection;
		public int m_Reflections;
		public float m_ShootLineLength;
		public float m_ShootLineLengthCurrent;

		private Vector3 m_upVector = new Vector3(0.0f, 1.0f, 0.0f);

		private int m_LayerMask;
		private List<Vector3> points;
		public CannonProperty.CannonSpecialType m_CannonSpecialType;

		public override void Initialize(GameManager gameManager)
		{
			base.Initialize(gameManager);

			// Guide-line raycasts only see objects on these two layers; everything else is passed
			// through.
			m_LayerMask = LayerMask.GetMask("Wall", "ShootLine");

			m_ContactFilter2D = new ContactFilter2D
			{
				layerMask = m_LayerMask,
				useLayerMask = true
			};

			m_ShootLineLengthCurrent = m_ShootLineLength;

			points = new List<Vector3>();
			m_Ray2Ds = new List<Ray2D>();
		}

		public override void SystemUpdate()
		{
			HandlePointerAngle();
		}

		public override void GameSetting()
		{
			m_Cannon.localRotation = Quaternion.identity;
			m_LastRotation = m_Cannon.transform.rotation;

			var currentCannon = SaveManager.CurrentPlayerCannon;
			m_CannonSprite.sprite = GameMediator.CommonController.GetSpriteFromTotal(currentCannon);
			m_CannonSpecialType = ItemFactory.GetCannonsProperty()[currentCannon]._CannonSpecialType;

			ShootLine();
		}

		void HandlePointerAngle()
		{
			if (m_GameManager.GetIsDragging())
			{
				var movement = m_GameManager.DistanceBetweenLastFrameAndNewFrameMousePositionOnXAxis();

				// Dragging 10 units with sensitivity 0.3 adds 3° to z: from 358° that is 361°,
				// which folds to 1° below.
				var shootRotate = -(movement * m_RotationSensibility);
				var zRotation = m_Cannon.transform.rotation.eulerAngles.z - shootRotate;
				if (zRotation > 180f)
				{
					zRotation -= 360f;
				}
				// A step that would leave the allowed range is dropped, not clamped, so the cannon
				// stays at its last valid angle.
				if (zRotation >= -GameMediator.GameBaseParament.GetCannonAngleLimit() && zRotation <= GameMediator.GameBaseParament.GetCannonAngleLimit())
				{
					m_Cannon.transform.rotation = Quaternion.Euler(0, 0, zRotation);
				}

				// Comparing with the previous frame keeps the raycasting in ShootLine from running
				// on frames where the aim did not move.
				if (m_LastRotation != m_Cannon.transform.rotation)
				{
					ShootLine();
				}
				m_LastRotation = m_Cannon.transform.rotation;
			}
		}


		private Ray2D GetRay2D(int index)
		{
			// Grows the cache by one entry when needed; ShootLine asks for consecutive indices
			// starting at 0.
			if (m_Ray2Ds.Count <= index)
			{
				m_Ray2Ds.Add(new Ray2D());
			}

			return m_Ray2Ds[index];
		}

		public void ChangeWidthLevel()
		{
			ShootLine();
		}

		private void ShootLine()
		{
			m_Ray2dIndex = 0;

			m_Ray = GetRay2D(m_Ray2dIndex);
			m_Ray.origin = m_SpwanPoint.position;
			m_Ray.direction = m_SpwanPoint.up;

			// One length budget shared by all segments, so bounces shorten what is left for later
			// ones.
			var maxLength = GameMediator.GameBaseParament.GetGuildLineLength();

			Debug.DrawRay(m_SpwanPoint.position, m_SpwanPoint.up * 20f, Color.red);
			// At least two passes, so the line can show a first bounce.
			m_Reflections = Mathf.Max(m_Reflections, 2);

			points.Clear();
			points.Add(m_SpwanPoint.position);

			// Start of the current segment: the muzzle first, then each accepted hit point.
			Vector2 backPoint = m_SpwanPoint.position;

			for (int i = 0; i < m_Reflections; ++i)
			{
				if (maxLength <= 0f)
				{
					break;
				}

				if (i > 0)
				{
					backPoint = m_Ray.origin;
				}

				RaycastHit2D[] raycastHits = new RaycastHit2D[2];
				// Takes up to two hits within 20 units.
				var hitCount = Physics2D.Raycast(m_Ray.origin, m_Ray.direction, m_ContactFilter2D, raycastHits, 20.0f);

				m_RaycastHit = raycastHits[0];

				if (hitCount > 1)
				{
					// A first hit within 0.1 of the origin is the wall the ray just bounced off,
					// so the next hit is used.
					if (Vector2.Distance(m_Ray.origin, raycastHits[0].point) < 0.1f)
					{
						m_RaycastHit = raycastHits[1];
					}
				}

				if (m_RaycastHit)
				{
					m_InDirection = Vector2.Reflect(m_Ray.direction, m_RaycastHit.normal);
					var angle = Vector3.Angle(m_InDirection, m_Ray.direction);
					var cross = Vector3.Cross(m_InDirection, m_Ray.direction);
					angle *= Mathf.Sign(Vector3.Dot(cross, m_upVector));

					// After the first segment, a hit that turns the ray straight back (180°) adds
					// no point and does not move the ray.
					if (points.Count < 2 || (Mathf.Abs(angle - 180.0f) > 0.1f))
					{
						m_Ray2dIndex++;
						m_Ray = GetRay2D(m_Ray2dIndex);

						m_Ray.origin = m_RaycastHit.point;
						m_Ray.direction = m_InDirection;

						Debug.DrawRay(m_RaycastHit.point, m_InDirection * 10f, Color.red);

						var distance = Vector2.Distance(backPoint, m_RaycastHit.point);
						Vector2 passPoint = m_RaycastHit.point;

						// Clips the last segment: with 3 units left and a 5-unit segment, the
						// point lands 0.6 of the way; the budget drops to -2 and the loop stops.
						if (maxLength - distance < 0f)
						{
							passPoint = Vector2.Lerp(backPoint, m_RaycastHit.point, maxLength / distance);
						}

						points.Add(passPoint);

						maxLength -= distance;
					}
				}
			}

			m_WorldLine.line.Clear();
			for (int i = 0; i < points.Count; ++i)
			{
				// Zero handle vectors give straight segments of the configured width.
				m_WorldLine.line.Push(points[i], Utility.Utility.Vector3Zero(), Utility.Utility.Vector3Zero(), m_ShootLineWidth);
			}
		}

		public void HideCannon()
		{
			m_Cannon.gameObject.SetActive(false);
			m_WorldLine.gameObject.SetActive(false);

			m_GameManager.m_ShootController.HideCannon();
		}

		public void ShowCannon()
		{
			m_Cannon.gameObject.SetActive(true);
			m_WorldLine.gameObject.SetActive(true);

			m_GameManager.m_ShootController.ShowCannon();
		}

		public CannonProperty.CannonSpecialType GetCannonSpecialType()
		{
			return m_CannonSpecialType;
		}

		public Vector2 GetLimitLinePos()
		{
			return m_LimitLinePos.position;
		}

		public Quaternion GetLastRotation()
		{
			return m_LastRotation;
		}

		public override void Pause()
		{
			
		}

		public override void Resume()
		{
			
		}
	}
}
