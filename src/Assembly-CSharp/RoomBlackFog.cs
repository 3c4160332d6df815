using UnityEngine;

// Handles the room's black fog.
public class RoomBlackFog : MonoBehaviour
{
	// The uncancellable black fog placed at the room's entrance.
	public SpriteRenderer mUncancellableBlackFog;
	public float mFadingSpeed = 0.5f;

	private float mCurrentAlphaValue = 1.0f;
	private MeshRenderer mMeshRenderer;
	private bool mIsFading = false;
	private bool mHasFaded = false;

	// Use this for initialization
	void Start()
	{
		this.mMeshRenderer = GetComponent<MeshRenderer>();
	}

	// Update is called once per frame
	void Update()
	{
		// Smoothly fade only if requested
		if (this.mIsFading)
		{
			// At the default 0.5 per second, the fog goes from opaque to clear in two seconds.
			mCurrentAlphaValue -= mFadingSpeed * Time.deltaTime;
			// Once transparent, the fog object is deactivated and mHasFaded blocks any further
			// changes.
			if (mCurrentAlphaValue <= 0.0f)
			{
				this.mIsFading = false;
				this.mHasFaded = true;
				this.gameObject.SetActive(false);
				return;
			}
			// Writing through material gives this renderer its own material instance.
			this.mMeshRenderer.material.SetColor("_Color", new Color(0.0f, 0.0f, 0.0f, mCurrentAlphaValue));
		}
	}

	// Triggers the fading process.
	public void FadeFog()
	{
		// A fog that is fading or already gone keeps the uncancellable fog turned off.
		if (this.mHasFaded || this.mIsFading)
		{
			return;
		}

		// Disable the uncancellable black fog if ever enabled.
		this.mUncancellableBlackFog.gameObject.SetActive(false);

		this.mIsFading = true;
	}

	// Makes the room's black fog sensitive to the player's vision cone.
	public void MakeSensitiveToVisionCone()
	{
		if (this.mHasFaded || this.mIsFading)
		{
			return;
		}

		// Disable the uncancellable black fog when this fog is sensitive to the player's vision cone.
		this.mUncancellableBlackFog.gameObject.SetActive(false);
	}

	// Stops the room's black fog sensitiveness to the player's vision cone.
	public void StopSensitivenessToVisionCone()
	{
		if (this.mHasFaded || this.mIsFading)
		{
			return;
		}

		// Reactivate the uncancellable black fog after the player's vision cone has quitted this room.
		this.mUncancellableBlackFog.gameObject.SetActive(true);
	}
}
