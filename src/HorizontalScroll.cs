/*
 * Snaps a ScrollRect's content to whole pages after a drag or a button press. Awake treats every
 * child of the content as one page of equal width and precomputes each page's anchored position,
 * with page i at x = -i * width. A drag records its start position, and on release the horizontal
 * distance travelled decides whether the page index moves by one; the content then jumps straight
 * to that page. The next and previous buttons step the index and tween the content to the page's
 * position with DOTween.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[AddComponentMenu("UI/Extensions/Horizontal Scroll Snap")]
[RequireComponent(typeof(ScrollRect))]
public class HorizontalScroll : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler
{
    public ScrollRect _scrollRect;
    public RectTransform _containRectTrans;
    public int _pages;
    public int _currentPage;
    public bool _left;
    public int _startPage = 1;
    public float _width;
    public List<Vector2> _positions = new List<Vector2>();
    public float _speed = 20;
    public Vector2 OldPos;

    private void Awake()
    {
        _scrollRect = GetComponent<ScrollRect>();
        _containRectTrans = _scrollRect.content;
        _pages = _containRectTrans.childCount;
        // Each page is an equal share of the content width; e.g. 3000 wide with 3 children gives
        // 1000, so pages sit at x = 0, -1000 and -2000.
        _width = (_containRectTrans.rect.width / _pages);
        _left = false;
        _pages = _containRectTrans.childCount;
      
        if (_pages > 0)
        {
            for (int i = 0; i < _pages; i++)
            {
                // Negative x because moving the content left brings later pages into view.
                _positions.Add(new Vector2(-i * _width, 0));
            }
        }
    }
    private void OnEnable()
    {

    }
    private void Start()
    {

    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        _left = false;
        // Start position that OnEndDrag measures the drag distance against.
        OldPos = _containRectTrans.anchoredPosition;
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        print(Mathf.Abs(_containRectTrans.anchoredPosition.x - OldPos.x));
        // Content moving right (x grew) goes to the previous page, and moving left goes to the
        // next; a move of 200 units or less keeps the page, so the content snaps back. E.g. start
        // -1000, end -750: the difference of 250 is over 200, so page 1 becomes 0.
        if (_containRectTrans.anchoredPosition.x > OldPos.x)
        {
            if (Mathf.Abs(_containRectTrans.anchoredPosition.x - OldPos.x) > 200)
            {
                _currentPage--;
                if (_currentPage < 0)
                {
                    _currentPage = 0;
                }
            }
        }
        else if (_containRectTrans.anchoredPosition.x < OldPos.x)
        {
            if (Mathf.Abs(_containRectTrans.anchoredPosition.x - OldPos.x) > 200)
            {
                _currentPage++;
                if (_currentPage > _pages - 1)
                {
                    _currentPage = _pages - 1;
                }
            }
        }
        // Jumps without a tween; the clamps above keep the index within 0 to _pages - 1.
        _containRectTrans.anchoredPosition = _positions[_currentPage];
        _left = true;

    }

    public void OnDrag(PointerEventData eventData)
    {

    }

    public void BtnNextClick()
    {
        if (_currentPage < _pages - 1)
        {
            _currentPage++;
        }

        if (_currentPage > _pages - 1)
        {

            _currentPage = _pages;

        }

        // Stops any running tween on the content so a quick second click does not compete with the
        // earlier one.
        _containRectTrans.DOKill();
        _containRectTrans.DOAnchorPos(_positions[_currentPage], 0.5f);
    }

    public void BtnPreClick()
    {
        if (_currentPage > 0)
        {
            _currentPage--;
        }
        if (_currentPage < 0)
        {
            _currentPage = 0;
        }
        _containRectTrans.DOKill();
        _containRectTrans.DOAnchorPos(_positions[_currentPage], 0.5f);
    }
}
