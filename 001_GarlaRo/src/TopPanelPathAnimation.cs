/*
 * Plays a resource-change effect in which icon particles fly along a three-point path, from a
 * source to a target. The middle point is randomized between them. RunAnimation activates the
 * object, builds the path and starts both the particle animator and the attached Animation. Each
 * frame, Update passes the public progress and particlesPercent fields to the animator.
 * FinishAnimation raises OnComplete and then clears. Clear drops all subscribers, ends the
 * particles, stops the animation and deactivates the object.
 */
using UnityEngine;
using System;

public class TopPanelPathAnimation : MonoBehaviour, ITopPanelChangeAnimation
{
    private const int PATH_NODES_COUNT = 3;
    private const int MAX_PARTICLES = 3;

    private const float MIDDLE_POINT_HALF_COEF = 0.31f;
    /// <summary>
    /// With a half-width of 0.31, the middle point lies between 19% and 81% of the way along each
    /// axis.
    /// </summary>
    private const float MIDDLE_START_COEF = 0.5f - MIDDLE_POINT_HALF_COEF;
    private const float MIDDLE_END_COEF = 0.5f + MIDDLE_POINT_HALF_COEF;

    public Animation animationObj;
    public PathRandDiapasones randDiapasones;
    public UISprite iconPrefab;
    public float progress;
    public float particlesPercent;

    private PathParticlesAnimator _particlesAnimator;
    private Vector3[] _path;
    private int _particlesMult;
    private string _iconName;

    private void Awake()
    {
        _particlesAnimator = new PathParticlesAnimator(gameObject, randDiapasones, iconPrefab.transform, false, CreateParticle);
        _particlesAnimator.OnParticleActivated += OnParticleActivated;

        _path = new Vector3[PATH_NODES_COUNT];
        _particlesMult = 20;

        gameObject.SetActive(false);
    }

    public void RunAnimation(Vector3 a_from, Vector3 a_to, string a_iconName, int a_changeDelta)
    {
        gameObject.SetActive(true);

        _iconName = a_iconName;
        // At most three particles are used, so a change of 10 uses 3 particles and a change of 2
        // uses 2. This count is also the divisor of animProgress.
        _particlesMult = Mathf.Min(MAX_PARTICLES, a_changeDelta);

        _path[0] = a_from;
        _path[2] = a_to;
        // Only x and y of the middle node are set, so its z keeps its earlier value, which starts
        // at zero.
        _path[1].x = Mathf.Lerp(_path[0].x, _path[2].x, UnityEngine.Random.Range(MIDDLE_START_COEF, MIDDLE_END_COEF));
        _path[1].y = Mathf.Lerp(_path[0].y, _path[2].y, UnityEngine.Random.Range(MIDDLE_START_COEF, MIDDLE_END_COEF));

        // After this reset, nothing in this class writes these fields again; Update only reads
        // them.
        progress = 0f;
        particlesPercent = 0f;

        _particlesAnimator.StartAnimation(_path);
        animationObj.Play();
    }

    public event Action<ITopPanelChangeAnimation> OnComplete;

    public float animProgress { get { return (float)_particlesAnimator.finishedParticlesCount / _particlesMult; } }

    public void Terminate()
    {
        Clear();
    }

    private void Clear()
    {
        OnComplete = null;
        _particlesAnimator.EndAnimation();
        animationObj.Stop();

        gameObject.SetActive(false);
    }

    private void OnParticleActivated(Transform a_particle)
    {
        var sprite = a_particle.GetComponent<UISprite>();
        sprite.spriteName = _iconName;
    }

    private void Update()
    {
        // The share of particles to show is rounded. With 3 particles and particlesPercent 0.4, 1
        // particle is shown.
        int particlesToShow = Mathf.RoundToInt(_particlesMult * particlesPercent);
        _particlesAnimator.OnUpdate(progress, particlesToShow);
    }

    private void EndAnimation()
    {
        // Completion waits for the particle disable delay, so the last particles can finish before
        // OnComplete fires.
        Singleton<Timer>.instance.AddDelayCall(FinishAnimation, TopPanelSParticle.DISABLE_DELAY);
    }

    private void FinishAnimation()
    {
        // OnComplete is raised before Clear, because Clear nulls the event.
        OnComplete.Call(this);
        Clear();
    }

    private SParticle CreateParticle(float aAnimProgress)
    {
        var child = GameObjectUtils.AddChild<Transform>(gameObject, iconPrefab.transform, false, false);
        return new TopPanelSParticle(child, aAnimProgress, randDiapasones);
    }
}
