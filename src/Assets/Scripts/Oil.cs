/*
 * Runs a screen-covering oil smear that the player wipes away by dragging. Activate places the
 * overlay in front of the camera at the spill's screen spot with fresh copies of its material and
 * texture. Drags raycast onto the Oil layer, erase alpha along the stroke and use up scratch.
 * Update fades the oil out when scratch runs out or, in auto mode, when the OilTime countdown
 * ends.
 */
using UnityEngine;

public class Oil : Touchable {
	
	Fade fade;

    /// <summary>
    /// OilTime is the auto-mode countdown in seconds, offsetAmount the distance past the near clip
    /// plane, and scratchAmount the viewport drag distance needed, where one screen width is 1.0.
    /// </summary>
    public float OilTime = 0.2f, offsetAmount = 2.0f, scratchAmount = 2.0f;
	
	private float scratch;
	Vector3 lastPosition = Vector3.zero;
	Vector2 lastTextureCoord = Vector2.zero;

	private bool onScreen;
	private float timer;
	
	// If this oil is supposed to be wiping itself (in the case of us forcibly removing it from the 
	// oil plugin through the mystery box feature).
	private static bool auto = false;

	private Material materialClone;
	private Texture2D textureClone;
	private Texture2D originalTexture;
	
	private bool didTrackWipe;
	
	void Awake(){
		originalTexture = renderer.material.mainTexture as Texture2D;
		fade = GetComponent<Fade>();
		// auto is static and shared by every Oil instance, so any Oil waking up clears auto mode
		// for all of them.
		auto  = false;
	}

	void Update() {
		if (onScreen) {
			if (auto) {
				timer -= Time.deltaTime;
				if (timer <= 0) {
					ClearOil();
					// didTrackWipe makes the stat, particles and sound fire once per activation,
					// even though Update reaches this branch every frame.
					if (!didTrackWipe) {
						didTrackWipe = true;
						PP_OilBGone[] oilawayParticles = FindObjectsOfType<PP_OilBGone>();
						foreach (PP_OilBGone particles in oilawayParticles) {
							if(particles.gameObject.activeInHierarchy){
								particles.PlayActivationParticles();
							}
						}
						MasterAudio.PlaySound("Oil_and_Ice_Be_Gone_Activate");
						StatTracking.AddStat("WipeAwayOilWithPlugin");
					}
				}
			} else {
				if (scratch <= 0) {
					ClearOil();
					if (!didTrackWipe) {
						didTrackWipe = true;
						StatTracking.AddStat("WipeAwayOil");
					}
				}
			}
		}
	}
	
	public void ClearOil() {
		// With the collider off, the Oil-layer raycasts in UpdateFromInput no longer hit, so input
		// stops changing the texture.
		collider.enabled = false;
		fade.FadeOut(false);
	}
	
	public override void UpdateFromInput(UpdateInfo input) {
		switch (input.tp) {
			case TouchPhase.Began:
			case TouchPhase.Stationary:
				RaycastHit hit;
				// A touch start records the viewport position and texture coordinate so the first
				// move has a segment to erase.
				if (Physics.Raycast(input.ray, out hit, 100, 1 << LayerMask.NameToLayer("Oil"))) {
					lastPosition = Camera.main.WorldToViewportPoint(input.ray.origin);
					lastTextureCoord = hit.textureCoord;
				}
				break;
			case TouchPhase.Moved:
				if (Physics.Raycast(input.ray, out hit, 100, 1 << LayerMask.NameToLayer("Oil"))) {
					// Texture coordinates become pixel indices, e.g. u = 0.5 on a 256-pixel-wide
					// texture gives x = 128.
					int x = (int)(hit.textureCoord.x * textureClone.width);
					int y = (int)(hit.textureCoord.y * textureClone.height);
					int prevX = (int)(lastTextureCoord.x * textureClone.width);
					int prevY = (int)(lastTextureCoord.y * textureClone.height);
					if (lastTextureCoord != Vector2.zero) {
						MasterAudio.PlaySoundAndForget("Oil_Screen_Wipe_mhm");
						ClearAroundLine(x, y, prevX, prevY, 12);
						renderer.material.mainTexture = textureClone;
					}
					lastTextureCoord = hit.textureCoord;
					Vector3 point = Camera.main.WorldToViewportPoint(input.ray.origin);
					if (lastPosition != Vector3.zero) {
						// Each move spends its viewport distance from scratch; once scratch
						// reaches zero, Update clears the oil.
						scratch -= (point - lastPosition).magnitude;
					}
					lastPosition = point;
				}
				break;
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				lastPosition = Vector3.zero;
				lastTextureCoord = Vector2.zero;
				break;
		}
	}
	
	/// <summary>
	/// Alpha is only ever lowered, so repeated passes never bring oil back. Inside 75% of the
	/// radius alpha is 0, then it ramps to 1 at the edge: with radius 12, fading starts at 9 and a
	/// pixel at 10.5 gets 0.5. index walks the block row by row, matching GetPixels order.
	/// </summary>
	public void ClearAroundPoint(int x,int y,int radius) {
		int xStart = Mathf.Max(x-radius, 0);
		int xFinish = Mathf.Min(x+radius, textureClone.width);
		int yStart = Mathf.Max(y-radius, 0);
		int yFinish = Mathf.Min(y+radius, textureClone.height);

		Color[] pixels = textureClone.GetPixels(xStart, yStart, xFinish-xStart, yFinish-yStart);
		
		int index = 0;
		float outerRadius = radius;
        float fadeOutStart = outerRadius * 0.75f;

        for (int j = yStart; j < yFinish; j++) {
			for (int k = xStart; k < xFinish; k++) {
                Vector2 vector = new Vector2(k - x, j - y);
                float distance = vector.magnitude;

                if (distance <= outerRadius) {
                    float alpha;
                    if (distance < fadeOutStart) {
                        alpha = 0;
                    } else {
                        alpha = (distance - fadeOutStart) / (outerRadius - fadeOutStart);
                    }

                    if (alpha < pixels[index].a) {
                        pixels[index].a = alpha;
                    }
                }
                index++;
			}
		}
		
		textureClone.SetPixels(xStart, yStart, xFinish-xStart, yFinish-yStart, pixels);
		textureClone.Apply();
	}
	
	public void ClearAroundLine(int x1,int y1, int x2, int y2, int radius)
	{
		// The pixel window is the bounding box of both endpoints padded by radius and clamped to
		// the texture.
		int xStart = Mathf.Max(Mathf.Min(x1, x2) - radius, 0);
		int xFinish = Mathf.Min(Mathf.Max(x1, x2) + radius, textureClone.width);
		int yStart = Mathf.Max(Mathf.Min(y1, y2) - radius, 0);
		int yFinish = Mathf.Min(Mathf.Max(y1, y2) + radius, textureClone.height);
		
		Color[] pixels = textureClone.GetPixels(xStart, yStart, xFinish - xStart, yFinish - yStart);
		
		int index = 0;
		float outerRadius = radius;
        float fadeOutStart = outerRadius * 0.75f;

        float distance;
        float alpha;

        Vector2 p1 = new Vector2(x1, y1);
        Vector2 p2 = new Vector2(x2, y2);
        Vector2 p2p1 = p2 - p1;
        p2p1.Normalize();

		Vector2 pixelPosition;
		int numPixelsCleared = 0;
		
		for(int j = yStart; j < yFinish; j++) {
			for(int k = xStart; k < xFinish; k++) {
				pixelPosition = new Vector2(k, j);
				// The stroke is cleared as a disc around each endpoint plus a band along the
				// segment, each pixel keeping the lowest alpha of the three tests.
				distance = Vector2.Distance(pixelPosition, p1);

                if (distance <= outerRadius) {
                    if (distance < fadeOutStart) {
                        alpha = 0;
                    } else {
                        alpha = (distance - fadeOutStart) / (outerRadius - fadeOutStart);
                    }

                    if (alpha < pixels[index].a)
                    {
                        pixels[index].a = alpha;
                    }
					numPixelsCleared++;
                }

				distance = (new Vector2(k - x2, j - y2)).magnitude;

                if (distance <= radius){
                    if (distance < fadeOutStart) {
                        alpha = 0;
                    } else {
                        alpha = (distance - fadeOutStart) / (outerRadius - fadeOutStart);
                    }

                    if (alpha < pixels[index].a)
                    {
                        pixels[index].a = alpha;
                    }
                }
				
				// p1PixelPrpj is the part of the pixel-to-p1 vector perpendicular to the stroke,
				// so its length is the distance to the line; the band applies only when the
				// perpendicular's foot lies between the endpoints.
				Vector2 p1PixelPos = p1 - pixelPosition;
				Vector2 p1PixelPrpj = p1PixelPos - Vector2.Dot(p1PixelPos, p2p1) * p2p1;
                Vector2 projp1Pixel = pixelPosition + p1PixelPrpj;
				
				if(IsWithinRange((int)projp1Pixel.x, x1, x2) && IsWithinRange((int)projp1Pixel.y, y1, y2)) {
                    distance = p1PixelPrpj.magnitude;

                    if (distance <= radius)
                    {
                        if (distance < fadeOutStart)
                        {
                            alpha = 0;
                        }
                        else
                        {
                            alpha = (distance - fadeOutStart) / (outerRadius - fadeOutStart);
                        }

                        if (alpha < pixels[index].a)
                        {
                            pixels[index].a = alpha;
                        }
                    }
				}
				index++;
			}
		}

		textureClone.SetPixels(xStart, yStart, xFinish - xStart, yFinish - yStart, pixels);	
		textureClone.Apply();
	}
	
	/// <summary>
	/// True only when input lies strictly between a and b in either order: (5, 3, 8) and (5, 8, 3)
	/// pass, (3, 3, 8) does not.
	/// </summary>
	public bool IsWithinRange(int input, int a, int b) {
		if (a > b) {
			if (input > b && input < a) {
				return true;
			}
			return false;
		}
		
		if (input > a && input < b) {
			return true;
		}

		return false;
	}
	
	public static void SetAuto() {
		auto = true;
	}
	
	public void Activate(Vector3 position) {		
		StatTracking.AddStat("OilSpurt");
		
		// The overlay keeps the spill's on-screen position but sits offsetAmount past the near
		// clip plane, e.g. near 0.3 and offset 2 gives depth 2.3.
		Vector3 screenPos = Camera.main.WorldToViewportPoint(position);
		screenPos.z = Camera.main.nearClipPlane + offsetAmount;
		transform.position = Camera.main.ViewportToWorldPoint(screenPos);
		
		if (materialClone != null) {
			Destroy(materialClone);
			Destroy(textureClone);
		}
		materialClone = Instantiate(renderer.material) as Material;
		textureClone = Instantiate(originalTexture) as Texture2D;
		materialClone.mainTexture = textureClone;
		renderer.material = materialClone;
		scratch = scratchAmount;
		// In auto mode the collider is not re-enabled, which leaves clearing to the timer in
		// Update.
		if (!auto) {
			collider.enabled = true;
		}
		
		fade.FadeIn();
		onScreen = true;
		timer = OilTime;
		
		didTrackWipe = false;
	}
}
