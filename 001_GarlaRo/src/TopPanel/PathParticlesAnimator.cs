using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Random spans of a path animation's particles: the size of each and how far the bend of its
/// path strays on each axis.
/// </summary>
[Serializable]
public class PathRandDiapasones
{
	public Vector2 scale = new Vector2(0.8f, 1.2f);
	public Vector2 bendX = new Vector2(-40f, 40f);
	public Vector2 bendY = new Vector2(-40f, 40f);

	public Vector3 RandomBend()
	{
		return new Vector3(UnityEngine.Random.Range(bendX.x, bendX.y), UnityEngine.Random.Range(bendY.x, bendY.y), 0f);
	}
}

/// <summary>
/// A particle on a path of three points (start, bend, end), made when the path's progress was
/// a_startProgress; it covers the whole path while the progress runs on from there to 1.
/// </summary>
public class SParticle
{
	public readonly Transform transform;

	private readonly float mStartProgress;
	private readonly Vector3 mBend;

	public SParticle(Transform a_transform, float a_startProgress, PathRandDiapasones a_rand)
	{
		transform = a_transform;
		mStartProgress = a_startProgress;
		mBend = a_rand.RandomBend();
	}

	public bool finished { get; private set; }

	/// <summary>
	/// True on the call that brings it to the end.
	/// </summary>
	public bool Move(Vector3[] a_path, float a_progress, bool a_worldSpace)
	{
		float t = mStartProgress < 1f ? Mathf.Clamp01((a_progress - mStartProgress) / (1f - mStartProgress)) : 1f;
		Vector3 bend = a_path[1] + mBend;
		Vector3 point = Vector3.Lerp(Vector3.Lerp(a_path[0], bend, t), Vector3.Lerp(bend, a_path[2], t), t);
		if (a_worldSpace)
		{
			transform.position = point;
		}
		else
		{
			transform.localPosition = point;
		}
		if (t < 1f)
		{
			return false;
		}
		finished = true;
		OnFinish();
		return true;
	}

	protected virtual void OnFinish()
	{
		transform.gameObject.SetActive(false);
	}
}

/// <summary>
/// Sends particles along a path: as many as the animation asks to show, each made at the moment
/// it is asked for. Without a_worldSpace the path is followed in the root's own space, so the
/// particles move with the root.
/// </summary>
public class PathParticlesAnimator
{
	private readonly Transform mRoot;
	private readonly PathRandDiapasones mRand;
	private readonly bool mWorldSpace;
	private readonly Func<float, SParticle> mCreateParticle;
	private readonly List<SParticle> mParticles = new List<SParticle>();
	private Vector3[] mPath;

	public event Action<Transform> OnParticleActivated;

	/// <summary>
	/// The particle prefab is a template: it stays hidden.
	/// </summary>
	public PathParticlesAnimator(GameObject a_root, PathRandDiapasones a_rand, Transform a_particlePrefab, bool a_worldSpace, Func<float, SParticle> a_createParticle)
	{
		mRoot = a_root.transform;
		mRand = a_rand;
		mWorldSpace = a_worldSpace;
		mCreateParticle = a_createParticle;
		a_particlePrefab.gameObject.SetActive(false);
	}

	public int finishedParticlesCount { get; private set; }

	/// <summary>
	/// The path's points are in world space.
	/// </summary>
	public void StartAnimation(Vector3[] a_path)
	{
		EndAnimation();
		mPath = new Vector3[a_path.Length];
		for (int i = 0; i < a_path.Length; i++)
		{
			mPath[i] = mWorldSpace ? a_path[i] : mRoot.InverseTransformPoint(a_path[i]);
		}
	}

	public void OnUpdate(float a_progress, int a_particlesCount)
	{
		while (mParticles.Count < a_particlesCount)
		{
			SParticle particle = mCreateParticle(a_progress);
			particle.transform.localScale = Vector3.one * UnityEngine.Random.Range(mRand.scale.x, mRand.scale.y);
			particle.transform.gameObject.SetActive(true);
			mParticles.Add(particle);
			SaveCalls.Call(OnParticleActivated, particle.transform);
		}
		foreach (SParticle particle in mParticles)
		{
			if (!particle.finished && particle.Move(mPath, a_progress, mWorldSpace))
			{
				finishedParticlesCount++;
			}
		}
	}

	public void EndAnimation()
	{
		foreach (SParticle particle in mParticles)
		{
			UnityEngine.Object.Destroy(particle.transform.gameObject);
		}
		mParticles.Clear();
		finishedParticlesCount = 0;
	}
}
