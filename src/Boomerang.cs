/*
 * Flies a thrown sprite out sideways while its aim drifts upward, then homes back to a point just
 * above the player and returns itself to the pool. Init must run before the first Update, since it
 * sets the player, the start point and the out target; Update picks the out or back leg by
 * _isMoveFar and spins _child about Z every frame.
 */
using UnityEngine;

public class Boomerang : MonoBehaviour
{

    [SerializeField] Transform _child;
    public Transform Player;
    SpriteRenderer _spriteRen;
    bool _isMoveFar;
    [SerializeField] int _moveSpeed = 10;
    [SerializeField] int _rotatesSpeed = 100;

    public float Distance = 3;
    Vector3 _startPosition;
    Vector3 _targetPosition;

    private void Awake()
    {
        _spriteRen = transform.GetComponentInChildren<SpriteRenderer>();
    }

    private void Update()
    {
        if (_isMoveFar)
        {
            MoveFar();
        }
        else
        {
            MoveBack();
        }

        _child.eulerAngles += _rotatesSpeed * Vector3.forward * Time.deltaTime;
    }

    public void Init(Sprite sprite, Vector3 pos, Transform target, bool startRight, float deltaX = 0f)
    {
        _spriteRen.sprite = sprite;
        _spriteRen.transform.localScale = (Vector3.one) * 0.5f;
        _spriteRen.transform.localPosition = new Vector3(deltaX, 0, 0); // 스프라이트 마다 피벗 포지션이 상이해서 바로 적용

        Player = target;
        transform.position = pos;
        _isMoveFar = true;

        _startPosition = transform.position;
        _targetPosition = transform.position + ((startRight) ? Vector3.right : Vector3.left) * Distance;
    }

    void MoveFar()
    {
        transform.position = Vector3.MoveTowards(transform.position, _targetPosition, Time.deltaTime * _moveSpeed);
        // Raising the target 2 units per second while chasing it bends the out leg upward instead
        // of keeping it straight.
        _targetPosition += Vector3.up * Time.deltaTime * 2;
        // Only horizontal travel counts: with Distance 3, the leg ends once x is between 2.9 and
        // 3.1 from the start, whatever the height.
        if (Mathf.Abs(Mathf.Abs(transform.position.x - _startPosition.x) - Distance) < 0.1f)
        {
            _isMoveFar = false;
        }
    }

    void MoveBack()
    {
        transform.position = Vector3.MoveTowards(transform.position, Player.position + Vector3.up * 0.25f, Time.deltaTime * _moveSpeed);
        // The extra upward drift keeps the return arcing upward.
        transform.position += Vector3.up * Time.deltaTime * 2;
        // Caught when within 0.5 sideways of the aim point and less than 0.3 above it; any amount
        // below also passes.
        if (Mathf.Abs(transform.position.x - GetPlayerPos().x) <= 0.5f && transform.position.y - GetPlayerPos().y < 0.3f)
        {
            PlayerController.Instance.BoomerangComback();
            gameObject.Recycle();
        }
    }

    Vector3 GetPlayerPos()
    {
        return Player.position + Vector3.up * 0.25f;
    }
}
