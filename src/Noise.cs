using UnityEngine;

class Noise
{
	Vector2 seed;
	float speed;

	public Noise(float speed)
	{
		seed = new Vector2(Random.value, Random.value);
		this.speed = speed;
	}

	// Returns the current noise value. Must be called once per frame.
	public float Update()
	{
		seed += Vector2.one * speed * Time.deltaTime;
		// Maps Perlin output of about 0..1 to about -1..1, e.g. 0.75 becomes 0.5.
		return Mathf.PerlinNoise(seed.x, seed.y)*2-1;
	}
}
