/*
 * Keeps the list of live cockroaches and runs the quiz that follows a shot. The constructor copies
 * the params and asks a RoachGenerator for the first batch, and the generator later calls
 * AddCockroach as each roach arrives. RegisterHit latches one hit roach at a time. Update then
 * builds a FactSplitCard once, keeps it facing the player and bobbing, and acts on the card's
 * DoFrame result: a wrong answer lets the roach recover, and a right one removes it and requests a
 * replacement until totalNumCockroaches have been requested. While a roach is hit or aiming is
 * off, Count reports zero, so callers of Count and Item see no roaches.
 */
using UnityEngine;

public class CockroachSupervisor : TargetHolder
{
	public float		questionHeight;

	CockroachSupervisorParams	p;

	public Transform[]			cockroaches;
	public int					numCockroaches;
	int							numRequested;

	Cockroach					hitOne;
	Transform					hitOneTransform;
	float						hitTime;

	float 						answerTime;
	float						factBobHeight;
	
	
	Transform[]					spawnPoints;
	public float				roomRadius;
	public Transform			roomCentre;

	public NavMesh				nav;
	string						inputText;
	bool						inputDone;
	public bool 				aimingEnabled = true;
	RoachGenerator				roachGen;

	public CockroachSupervisor(CockroachSupervisorParams pm)
	{
		p = pm;
		questionHeight = p.questionHeight;
		// The array holds at most numRoachesAtOnce entries, and AddCockroach does not check its
		// bounds. Replacements are requested only after a removal, so the live count stays within
		// that size.
		cockroaches = new Transform[p.numRoachesAtOnce];
		answerTime = p.answerTime;
		factBobHeight = p.factBobHeight;

		roachGen = new RoachGenerator(this, p.lift, p.liftDescent, p.liftTravelTime, p.liftDelay, p.liftPause);
		roachGen.RequestRoaches(p.numRoachesAtOnce);
		numRequested = p.numRoachesAtOnce;
		
		spawnPoints = new Transform[p.spawnPoints.Length];
		for (int i=0; i<spawnPoints.Length; i++)
		{
			spawnPoints[i] = p.spawnPoints[i];
		}

		roomRadius = p.roomRadius;
		roomCentre = p.roomCentre;
		nav = new NavMesh(p.navKeeper);

	}

	void Smoke(Vector3 position, float duration)
	{
		GameObject localSmoke = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Items/SmokePuff"), position, Quaternion.identity);
		GameObject.Destroy(localSmoke, duration);
	}

	public void RegisterHit(Transform t)
	{
		// Only the first hit is taken. Later hits are ignored until Update clears hitOne in case 5
		// or 6.
		if (hitOne == null)
		{
			Cockroach cont = (Cockroach)t.gameObject.GetComponent("Cockroach");
			cont.HitByShot();
			Smoke(t.position, 5);
			hitOne = cont;
			hitOneTransform = t;
			// hitTime starts the answerTime window that Update checks before forcing the correct
			// answer.
			hitTime = Time.time;
		}
	}

	public void AddCockroach(Transform newOne)
	{
		cockroaches[numCockroaches] = newOne;
		numCockroaches++;
	}

	void RemoveCockroach(Transform doomedOne)
	{
		int i=0;
		for (; i<numCockroaches; i++)
		{
			if (cockroaches[i] == doomedOne)
			{
				Smoke(cockroaches[i].position, 5);
				GameObject.Destroy(cockroaches[i].gameObject);
				break;
			}
		}
		// The first loop stops on the match, and this step moves past it so the next loop shifts
		// the later entries down one place. For example, removing B from [A,B,C] leaves i=2,
		// copies C into slot 1 and drops the count to 2.
		i++;
		for (; i<numCockroaches; i++)
		{
			cockroaches[i-1] = cockroaches[i];
		}
		numCockroaches--;
	}

	public bool CockroachDeBalled()
	{
		return (hitOne != null);
	}


	bool entered;
	int factID;
	FactSplitCard fact;

	bool factTimedOut;
	Vector3 factOrigPos;
	
	public void Update()
	{

		nav.DebugDrawTriangles();
		roachGen.Update();

		Transform factTransform = null;
		Transform answerTransform = null;

		if (hitOne != null)
		{
			// entered makes sure the card is built only once per hit. Cases 5 and 6 reset it so
			// the next hit gets a fresh fact.
			if (!entered)
			{
				entered = true;
				int texIndex;
				int displayIndex;
				factID = RFC.GetNextFact(out texIndex, out displayIndex);
				fact = new FactSplitCard(texIndex, displayIndex);


				factTransform = fact.GetFactTransform();
				factTransform.position = hitOneTransform.position + Vector3.up*questionHeight;
				factTransform.rotation = G.player.GetTransform().rotation * Quaternion.Euler(Vector3.up*180);
				answerTransform = fact.GetAnswerTransform();
				// The answer card sits 3.6 units below the fact card, and this offset is kept
				// while the card bobs.
				answerTransform.position = factTransform.position - Vector3.up*3.6f;
				answerTransform.rotation = factTransform.rotation;
				factOrigPos = factTransform.position;

				factTimedOut = false;
			}

			if (fact != null)
			{
				factTransform = fact.GetFactTransform();
				answerTransform = fact.GetAnswerTransform();

				factTransform.rotation = G.player.GetTransform().rotation * Quaternion.Euler(Vector3.up*180);
				answerTransform.rotation = factTransform.rotation;

				// Sin stays within -1 to 1, so with factBobHeight 0.75 the card moves between 0.75
				// below and 0.75 above factOrigPos.
				factTransform.position = factOrigPos + Vector3.up*(Mathf.Sin(Time.time) * factBobHeight);
				answerTransform.position = factTransform.position-Vector3.up*3.6f;
				
	
			}


			// Stop giving the user a chance to enter the number and display the correct answer.
			if (Time.time > hitTime + answerTime && !factTimedOut)
			{
				// factTimedOut lets the timeout show the answer just once per fact.
				factTimedOut = true;
				fact.DisplayCorrectAnswerGreen(.1f, true);
			}

			if (fact != null)
			{
				switch (fact.DoFrame())
				{
					case 0: //nothing
						break;
					case 1: //got it right!
						fact.DisplayCorrectAnswerGreen(.5f);
						break;
					case 2: // got it wrong!
						fact.DisplayWrongAnswerRed(1);
						break;
					case 3: // currently entering number
						break;			
					case 4: // dismissed by user
						fact.DisplayCorrectAnswerGreen(1, true);
						break;
					case 5: // Everything's over, they got it wrong and we're overdone
						// In this case the roach stays in the array and recovers, so it can be
						// shot again.
						RFC.SetFactResult(factID, false);
						hitOne.RecoverFromHit();
						hitOne = null;
						fact.Destroy();
						entered = false;
						break;
					case 6:	// Everything's over, the player got it right and we're overdone
						RFC.SetFactResult(factID, true);
						fact.Destroy();
						RemoveCockroach(hitOneTransform);
						// Each solved roach is replaced only while fewer than totalNumCockroaches
						// have been requested. After that the room drains to empty.
						if (numRequested < p.totalNumCockroaches)
						{
							roachGen.RequestRoaches(1);
							numRequested++;
						}
						hitOne = null;
						entered = false;
						break;
				}
			}
		}
	}

	public int Count()
	{
		if ((hitOne != null) || (!aimingEnabled)) return 0;
		return numCockroaches;
	}

	public Transform Item(int index)
	{
		return cockroaches[index];
	}

	
};
