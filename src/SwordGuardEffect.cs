/*
 * A shield around the player, ringed by orbiting stars, that absorbs contact with enemies. Show
 * makes the player immortal, resets scale, collider and fade, schedules Disappear after lifeTime
 * seconds, and spawns one star per level of weapon 20 plus one, spaced around the circle. Each
 * trigger by an enemy or enemy bullet removes the newest star and either knocks the enemy or
 * removes the bullet. Stars report back through OnStarDisappear, which ends immortality and fades
 * the shield once no stars remain or the lifetime has passed.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SwordGuardEffect : MonoBehaviour {
    [SerializeField] Transform starContainer;
    [SerializeField] GameObject _starPrefab;

    [SerializeField] float lifeTime = 7;
    /// <summary>
    /// Shared method name, so CancelInvoke and Invoke always target the same method.
    /// </summary>
    const string DisappearMethodName = "Disappear";
    List<StarMoveAround> _stars = new List<StarMoveAround>();

    /// <summary>
    /// Set when the lifetime ends, so the next star report fades the shield even while stars
    /// remain.
    /// </summary>
    bool timeOut;

    /// <summary>
    /// Delay passed to each star's Init; this code never assigns it, so it stays 0.
    /// </summary>
    float starsDelay;

    CircleCollider2D collider;

    void Awake() {
        collider = GetComponent<CircleCollider2D>();
    }

    void OnTriggerEnter2D(Collider2D other) {

        // The layer is checked on the object that was hit; the rigidbody is then looked up on it
        // or on one of its parents.
        if (other.gameObject.CompareLayer("Enemy") || other.gameObject.CompareLayer("EnemyBullet")) {
            RemoveStar();
            OnTrigerEnemy(other.GetComponentInParent<Rigidbody2D>());
        }
    }

    void OnTrigerEnemy(Rigidbody2D rigidBody) {
        if (rigidBody) {
            if (rigidBody.gameObject.CompareLayer("Enemy")) {
                var enemy = rigidBody.gameObject.GetComponent<Enemy>();

                if (enemy && enemy.Type == EnemyType.ENERMY) {
                    // An enemy to the right of the shield gets an x velocity of -3, and one at or
                    // left of it gets +3, both with 2 upward.
                    rigidBody.velocity = new Vector2(rigidBody.transform.position.x > transform.position.x ? -3 : 3, 2);
                }
            }
            else {
                var bullet = rigidBody.GetComponent<Bullet>();
                if (bullet) {//bullet
                    bullet.DestroyMe();
                }
                else {
                    // Enemy-bullet objects without a Bullet component go straight back to the
                    // pool.
                    rigidBody.gameObject.Recycle();
                }
            }
        }
    }

    void RemoveStar() {
        // With no stars left, the next hit ends the shield through OnStarDisappear, and turning
        // the collider off keeps that from repeating.
        if (_stars.Count <= 0) {
            if (collider.enabled) {
                OnStarDisappear();
                collider.enabled = false;
            }

            return;
        }
        // Takes the last star added, so stars vanish in reverse spawn order.
        int index = _stars.Count - 1;
        StarMoveAround star = _stars[index];

        if (star) {
            star.Disappear();
        }

        _stars.RemoveAt(index);

        // The collider turns off as soon as the last star is removed; fading is left to
        // OnStarDisappear.
        if (_stars.Count <= 0)
            collider.enabled = false;
    }

    public void Show() {
        PlayerController.Instance.SetImmortal(true);
        Appear();
        SetupStar();
    }

    void SetupStar() {
        // Old stars are recycled and the list is emptied before spawning, so repeated Show calls
        // don't stack stars.
        starContainer.ClearChilds();
        foreach (StarMoveAround star in _stars) {
            if (star != null)
                star.gameObject.Recycle();
        }
        _stars.Clear();

        var rightFace = PlayerController.Instance.transform.localScale.x > 0;

        //spawn new
        int starAmount = DataManager.instance.UserWeaponData.Datas.Find(wn => wn.n_Id == 20).currentLevel + 1;//by levelSkill get
        // The star count is that weapon's level plus one, with a minimum of one, so level 2 gives
        // three stars.
        if (starAmount < 1)
            starAmount = 1;


        // Integer division spaces the stars: three stars sit at 0, 120 and 240 degrees, while
        // seven use steps of 51, leaving a 54-degree last gap.
        int angle = 360 / starAmount;
        for (int i = 0; i < starAmount; i++) {
            GameObject star = _starPrefab.Spawn(starContainer, starContainer.position);
            star.SetActive(true);

            StarMoveAround starMove = star.GetComponent<StarMoveAround>();
            starMove.Init(starContainer, angle * i, starsDelay, rightFace, OnStarDisappear);

            _stars.Add(starMove);
        }
    }

    private void OnStarDisappear() {
        // check if time out -> alway disable and fade;
        // if time not out -> check all stars are disapper;.

        if (_stars.Count <= 0 || timeOut) {
            // Reset here because Appear and Disappear are the only other places that set it.
            timeOut = false;
            PlayerController.Instance.SetImmortal(false);
            Fade(true);
        }
    }

    void Appear() {
        transform.localScale = Vector3.one;
        gameObject.SetActive(true);
        collider.enabled = true;
        CancelInvoke(DisappearMethodName);
        Invoke(DisappearMethodName, lifeTime);
        Fade(false);
        timeOut = false;
    }

    void Disappear() {
        // Only marks the timeout and hides the stars; the shield fades when a star reports back
        // through OnStarDisappear.
        timeOut = true;
        foreach (StarMoveAround star in _stars) {
            if (star != null)
                star.Disappear();
        }
    }

    void Fade(bool fadeout) {
        var renders = transform.GetComponentsInChildren<SpriteRenderer>();
        if (!fadeout) {
            if (renders != null)
                foreach (var render in renders) {
                    render.DOFade(1, 0.1f);
                }

            return;
        }

        if (renders == null) {
            transform.DOScale(0, 0.2f);
        }
        else {
            // Every renderer after the first fades on its own, and the first one's tween
            // deactivates the whole shield when it finishes, at the same 0.2 s.
            for (int i = 1; i < renders.Length; i++) {
                renders[i].DOFade(0, 0.2f);
            }
            renders[0].DOFade(0, 0.2f).OnComplete(() => {
                gameObject.SetActive(false);
            });
        }
    }
}
