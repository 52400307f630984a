/*
 * Makes a fish dart away and come back when an object tagged "1" touches it. OnEnable records the
 * home position and picks an escape point. Update then eases the fish there over about one second
 * and back over journey seconds, turning it to face its direction of travel.
 */
using System;
using UnityEngine;

public class Fish : MonoBehaviour
{
	private void Awake()
	{
		this.fishTransform = base.GetComponent<Transform>();
	}

	private void OnEnable()
	{
		this.currentPos = this.fishTransform.position;
		// The inner ranges give an integer low end from -50 to -31 and a high end from 20 to 49,
		// so the x offset is a whole number from -50 to 48; the depth is always -17.
		this.escapePoint = new Vector3(this.currentPos.x + UnityEngine.Random.Range(UnityEngine.Random.Range(-50, -30), UnityEngine.Random.Range(20, 50)), -17f, 0f);
		this.elapsedTime = 0f;
		this.escape = false;
		this.returnPos = false;
	}

	private void Update()
	{
		if (this.escape)
		{
			if (this.elapsedTime < 1f)
			{
				this.elapsedTime += Time.deltaTime;
				this.fishTransform.position = Vector3.Lerp(this.currentPos, this.escapePoint, Mathf.SmoothStep(0f, 1f, this.elapsedTime));
				if (this.escapePoint.x > this.fishTransform.position.x)
				{
					this.fishTransform.rotation = Quaternion.Euler(0f, 0f, 0f);
				}
				else
				{
					this.fishTransform.rotation = Quaternion.Euler(0f, 180f, 0f);
				}
			}
			// The fish has now reached the escape point, so its position becomes the start of the
			// return trip and the timer restarts.
			if (this.elapsedTime > 1f)
			{
				this.newPos = this.fishTransform.position;
				this.returnPos = true;
				this.elapsedTime = 0f;
				this.escape = false;
			}
		}
		if (this.returnPos && this.elapsedTime < 1f)
		{
			this.elapsedTime += Time.deltaTime / this.journey;
			this.fishTransform.position = Vector3.Lerp(this.newPos, this.currentPos, Mathf.SmoothStep(0f, 1f, this.elapsedTime));
			// The facing test is the reverse of the outward leg because the fish now swims back
			// toward home.
			if (this.escapePoint.x > this.fishTransform.position.x)
			{
				this.fishTransform.rotation = Quaternion.Euler(0f, 180f, 0f);
			}
			else
			{
				this.fishTransform.rotation = Quaternion.Euler(0f, 0f, 0f);
			}
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag("1"))
		{
			this.escape = true;
		}
	}

	private Vector3 currentPos;

	private Vector3 newPos;

	private Transform fishTransform;

	private Vector3 escapePoint = new Vector3(0f, 0f, 0f);

	private bool escape;

	private bool returnPos;

	private float elapsedTime;

	private float journey = 1f;

	private Vector3 finalEscapePoint;

	private Quaternion targetRot;

	public GameObject[] fishes;
}
