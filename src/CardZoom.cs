/*
 * Enlarges a card while a finger is held on it and shrinks it back on release, using Lean Touch
 * events and DOTween tweens. A finger down whose ray hits this object unlocks touch. Once that
 * finger has been held for FingerSetAge seconds and still hits the card, the card moves up in
 * sorting order, scales to ScaleZoomed and moves inside ZoomBounds. Any finger up locks touch
 * again and tweens scale and local position back to the values captured in Start.
 */
using Lean.Touch;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(CardAvatarLayout))]
public class CardZoom : MonoBehaviour
{
	[Tooltip("This stores the layers we want the raycast to hit (make sure this GameObject's layer is included!")]
	public LayerMask LayerMask = Physics.DefaultRaycastLayers;

	[Tooltip("safe zoom area rect (zoomed card will stay inside this rect). Don't rotate")]
	public RectTransform ZoomBounds;

	public int OrderInLayerDefault = 2;
	public int OrderInLayerEnlarged = 12;

	[Tooltip("time after finger set when zoom starts")]
	public float FingerSetAge = 0.2f;
	public Vector3 ScaleZoomed = new Vector3(1.4f, 1.4f, 1.0f);
	public float ZoomInTime = 0.12f;
	public Ease ZoomInEase = Ease.OutQuad;

	public float ZoomOutTime = 0.36f;
	public Ease ZoomOutEase = Ease.OutQuint;

	[SerializeField]
	public UnityEvent OnZoomInStart;

	private SpriteRenderer cardFace;
	private CardAvatarLayout cardLayout;
	private CardSelectable cardSelectable;
	private Vector3 scaleDefault, positionDefault;

	private Tween zoomingOutTweenScale, zoomingOutTweenMove;

	private	bool isEnlarged;
	private bool isTouchLocked;

    public void ZoomOut()
    {
		if(isEnlarged)
		{
			isEnlarged = false;

			//Tween the scale and position
			zoomingOutTweenScale = transform.DOScale(scaleDefault, ZoomOutTime).SetEase(ZoomOutEase).OnComplete(() => ChangeOrderInLayer(OrderInLayerDefault));
			zoomingOutTweenMove = transform.DOLocalMove(positionDefault, ZoomOutTime).SetEase(ZoomOutEase);
		}
	}

	private void ChangeOrderInLayer(int orderInLayer)
	{
		cardFace.sortingOrder = orderInLayer;
		cardLayout.ChangeOrderInLayer(orderInLayer);

		if (cardSelectable != null) cardSelectable.SelectionVfxLayerOrderChange(orderInLayer);
	}

	private bool RaycastTest(UnityEngine.Ray ray)
	{
		var hits = Physics.RaycastAll(ray, Mathf.Infinity, LayerMask);

		foreach (var hit in hits)
		{
			if (hit.collider.gameObject == gameObject)
			{
				// We were hit!
				return true;
			}
		}

		return false;
	}

	void Start()
	{
		scaleDefault = gameObject.transform.localScale;
		positionDefault = gameObject.transform.localPosition;

		cardFace = GetComponent<SpriteRenderer>();
		cardLayout = GetComponent<CardAvatarLayout>();
		cardSelectable = GetComponent<CardSelectable>();
    }

    private void OnEnable()
    {
		//Lean.Touch
		LeanTouch.OnFingerSet += FingerSet;
		LeanTouch.OnFingerUp += FingerUp;
		LeanTouch.OnFingerDown += FingerDown;

		// Touch starts locked, so holds are ignored until a finger down lands on this card.
		isTouchLocked = true;
    }

	private void OnDisable()
	{
		//Lean.Touch
		LeanTouch.OnFingerSet -= FingerSet;
		LeanTouch.OnFingerUp -= FingerUp;
		LeanTouch.OnFingerDown -= FingerDown;
	}

	void FingerDown(LeanFinger finger)
	{
        if (RaycastTest(finger.GetRay(CamerasManager.instance.cameraBoard)))
        {
            isTouchLocked = false;
        }
    }

	void FingerSet(LeanFinger finger)
	{
		// With FingerSetAge at 0.2, a finger held for 0.15 s is ignored, and one held for 0.2 s or
		// more can start the zoom.
		if (isTouchLocked || finger.Age < FingerSetAge) return;

		if (!cardLayout.IsLocked && !isEnlarged && RaycastTest(finger.GetRay(CamerasManager.instance.cameraBoard)))
		{
			//Change orders
			ChangeOrderInLayer(OrderInLayerEnlarged);

			//Tween the scale and position
			transform.DOScale(ScaleZoomed, ZoomInTime).SetEase(ZoomInEase);

			isEnlarged = true;
			// Locking again after zoom-in means the same hold cannot start another zoom until a
			// new finger down hits the card.
			isTouchLocked = true;

			//If there's a ZoomingOut tween, kill it or it'll cancel this zoom
			ZoomOutTweensFlush();

			transform.DOMove(CalculateSafeZoomPosition(), ZoomInTime).SetEase(ZoomInEase);
			AudioManager.Instance.CardPick.Play();
		}
	}

	void FingerUp(LeanFinger finger)
	{
		isTouchLocked = true;
		ZoomOut();
	}

	private Vector3 CalculateSafeZoomPosition()
	{
		Vector3[] corners = new Vector3[4];

		ZoomBounds.GetWorldCorners(corners);
		// GetWorldCorners fills the corners in the order bottom-left, top-left, top-right,
		// bottom-right, so indices 0 and 2 are opposite corners only while ZoomBounds is
		// unrotated.
		Vector3 minCorner = corners[0];
		Vector3 maxCorner = corners[2];

		//Calculate safe bounds
		var minX = minCorner.x + cardFace.bounds.extents.x / transform.localScale.x * ScaleZoomed.x;
		var maxX = maxCorner.x - cardFace.bounds.extents.x / transform.localScale.x * ScaleZoomed.x;
		var maxY = maxCorner.y - cardFace.bounds.extents.y / transform.localScale.y * ScaleZoomed.y;
		var minY = minCorner.y + cardFace.bounds.extents.y / transform.localScale.y * ScaleZoomed.y;

		//Clamp position
		Vector3 safePosition = this.transform.position;
		// Clamps x into [minX, maxX]. If the rect is narrower than the zoomed card, minX exceeds
		// maxX and maxX wins.
		safePosition.x = Mathf.Min(Mathf.Max(minX, safePosition.x), maxX);
		safePosition.y = Mathf.Min(Mathf.Max(minY, safePosition.y), maxY);

		return safePosition;
	}

	private void ZoomOutTweensFlush()
	{
		if (zoomingOutTweenScale != null)
		{
			zoomingOutTweenScale.Kill();
			zoomingOutTweenScale = null;
		}

		if (zoomingOutTweenMove != null)
		{
			zoomingOutTweenMove.Kill();
			zoomingOutTweenMove = null;
		}
	}
}
