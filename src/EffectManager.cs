/*
 * Spawns and clears the game's visual effects. Most of them come from the "Game" pool and are kept
 * in per-kind lists, so StartGamePlay can return them in one pass; bird-dead and destroy effects
 * are instantiated and destroyed instead. A reward runs as a chain: a count-up coroutine fills
 * EarnedCoin in ten steps, then SpawnMoveCoinEff tweens an icon to the total counter. When that
 * tween completes it credits GameDataManager and spawns an end effect. The fields
 * currentEarnedCoinEffectType, isTicketMachine and destPos carry state across these steps, and the
 * tween completion reads them when it finishes, not when it starts.
 */
using DG.Tweening;
using PathologicalGames;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectManager : MonoSingleton<EffectManager> {

	#region indicies
	public Transform getTicketIcon;
	public Transform earnedCoinIcon;

	public Transform totalCoinIcon;
	public Transform totalTicketIcon;

	public GameObject prefabDestroyEffect;
	public GameObject destroyEffect;
	public GameObject[] prefabBirdDeadEffect;
	public List<GameObject> birdDeadEffectList;

	public GameObject prefabDetachBonusGoldEff;
	public List<GameObject> detachBonusGoldEffList;

	public GameObject prefabOopsEff;
	public GameObject prefabWtfEff;
	public List<GameObject> wtfEffList;

	public GameObject prefabJackPotCoinEff;
	public GameObject jackPotCoinEff;

	public GameObject prefabCoinEff;
	public List<GameObject> coinEffList;

	public GameObject prefabMoveTicketEndEff;
	public GameObject prefabMoveCoinEndEff;
	public List<GameObject> moveCoinEndEffList;

	public GameObject prefabMoveTicketEff;
	public GameObject prefabMoveCoinEff;
	public List<GameObject> moveCoinEffList;

	public GameObject prefabBloodEff;
	public List<GameObject> bloodEffList;

	public GameObject camera;
	public GameObject uiCamera;

	public GameObject prefabOmgEff;
	public List<GameObject> omgEffList;

	public GameObject prefabStep3CameraEff;
	public List<GameObject> step3CameraEffList;

	public GameObject effectRoot;

	public GameObject prefabInCoinEff;
	public List<GameObject> inCoinEffList;

	public GameObject prefabInBubbleEff;
	public List<GameObject> inBubbleEffList;

	public GameObject prefabBoostStep1Eff;
	public List<GameObject> BoostStep1EffList;

	public GameObject prefabOmgCameraEff;
	public GameObject omgCameraEff;

	public GameObject purchaseBloker;

	public GameObject prefabCoinUseEff;
	public GameObject prefabTicketUseEff;
	public List<GameObject> coinUseEffList;
	#endregion

	/// <summary>
	/// Ticket count credited when the move tween completes while isTicketMachine is true; only
	/// SpawnMoveTicketEffForMachine sets it.
	/// </summary>
	public int machineGetTicket = 0; 

	/// <summary>
	/// Chooses which GameDataManager counter EarnedCoin maps to, which move and end prefabs and
	/// sounds are used, and whether the tween completion credits tickets or coins.
	/// </summary>
	public EarnedCoinEffectType currentEarnedCoinEffectType = EarnedCoinEffectType.EarnedCoinEffct;
	/// <summary>
	/// When true, the moving icon starts at getTicketIcon and the credit uses machineGetTicket;
	/// both count-up coroutines reset it to false.
	/// </summary>
	public bool isTicketMachine = false;

	/// <summary>
	/// Target of the latest move tween, kept so SpawnMoveCoinEndEff places the end effect where the
	/// icon arrived.
	/// </summary>
	private Vector3 destPos;

	/// <summary>
	/// Proxies a GameDataManager static: earnedCoin for the earned type and purchasedCoin for both
	/// purchase types, so a ticket purchase counts up in purchasedCoin before being added to
	/// GameDataManager.ticket.
	/// </summary>
	public int EarnedCoin {
		get {
			if (currentEarnedCoinEffectType == EarnedCoinEffectType.EarnedCoinEffct)
			{
				return GameDataManager.earnedCoin;
			}
			else if (currentEarnedCoinEffectType == EarnedCoinEffectType.PurchasedCoinEffct) {
				return GameDataManager.purchasedCoin;
			}
			else {
				return GameDataManager.purchasedCoin;
			}
		}
		set {
			if (currentEarnedCoinEffectType == EarnedCoinEffectType.EarnedCoinEffct)
			{
				GameDataManager.earnedCoin = value;
			}
			else if (currentEarnedCoinEffectType == EarnedCoinEffectType.PurchasedCoinEffct)
			{
				GameDataManager.purchasedCoin = value;
			}
			else {
				GameDataManager.purchasedCoin = value;
			}
		}
	}

	/// <summary>
	/// Clears the effect kinds a previous round may have left: pooled ones go back to the pool,
	/// instantiated ones are destroyed. Omg, omg-camera, move, move-end and coin-use effects are
	/// not cleared here.
	/// </summary>
	public void StartGamePlay ()
	{
		DestroyDestroyEffect ();
		DestroyBird1DeadEffect ();
		DespawnAllWtfEff ();
		DespawnAllCoinEff ();
		DespawnAllBloodEffs ();
		DespawnAllDetachBonusGoldEff ();
		DespawnJackPotCoinEff ();
		DespawnStep3CameraEff ();
		DespawnBoostStep1Eff ();
		DespawnInCoinEff ();
		DespawnInBubbleEff ();
	}

	// purchase blocker
	public void TurnOnPurchaseBlocker() {
		purchaseBloker.SetActive (true);
	}

	public void TurnOffPurchaseBlocker() {
		purchaseBloker.SetActive (false);
	}

	public void SpawnBloodEff (Vector3 pos) {
		GameObject bloodEff =  PoolManager.Pools["Game"].Spawn(prefabBloodEff).gameObject;
		// Height is forced to -0.24 whatever y the caller passes, the same height
		// ShowDestroyEffect uses.
		pos.y = -0.24f;
		bloodEff.transform.position = pos;
		bloodEffList.Add (bloodEff);
		bloodEff.GetComponent<BloodEff> ().Init ();
	}
	public void DespawnAllBloodEffs() {
		// Each tracked object is returned to the pool first, and the list is cleared once
		// afterward rather than changed during the loop.
		for (int i = 0; i < bloodEffList.Count; i++) {
			PoolManager.Pools ["Game"].Despawn (bloodEffList [i].transform);
		}
		bloodEffList.Clear ();
	}

	public void SpawnPurchaseEffs(int index) {
		
		// The default of 50 also applies to any index outside 1 to 6, and such indices keep the
		// ticket type, so they credit 50 tickets.
		int coin = 50;

		EarnedCoinEffectType type = EarnedCoinEffectType.PurchasedTicketEffct;
		// Indices 1 to 3 are coin packages and 4 to 6 stay ticket packages. For example, index 5
		// counts 100 up in purchasedCoin and then adds 100 to GameDataManager.ticket.
		if (index >= 1 && index <= 3) {
			type = EarnedCoinEffectType.PurchasedCoinEffct;
		}

		switch (index) {
		case 1:
			coin = 50000;
			break;
		case 2:
			coin = 250000;
			break;
		case 3:
			coin = 750000;
			break;
		case 4:
			coin = 50;
			break;
		case 5:
			coin = 100;
			break;
		case 6:
			coin = 200;
			break;
		default:
			break;
		}

		StartCoroutine (processSpawnAllCoinEff (coin, type));
	}

	public void SpawnAllCoinEffs( int earnedCoin , bool isDouble = false ) {
		
		// isDouble picks the jackpot count-up, which shows one large coin effect instead of ten
		// small ones and starts no loop sound.
		if (isDouble) {
			StartCoroutine (processSpawnAllJackPotCoinEff (earnedCoin));
		} else {
			StartCoroutine (processSpawnAllCoinEff (earnedCoin));	
		}
	}

	public void SpawnMoveTicketEffForMachine( int getTicket ) {

		// With the ticket type and isTicketMachine set, the icon flies from getTicketIcon to
		// totalTicketIcon and credits machineGetTicket. No count-up runs, so EarnedCoin is left
		// untouched.
		currentEarnedCoinEffectType = EarnedCoinEffectType.PurchasedTicketEffct;
		isTicketMachine = true;

		machineGetTicket = getTicket;

		SpawnMoveCoinEff();
	}

	/// <summary>
	/// Waits 0.5 s, launches the single move tween, then waits 1 s. Callers yielding on it resume
	/// about 1.5 s later, after the 0.25 s tween has completed.
	/// </summary>
	IEnumerator processSpawnAllMoveCoinEff() {
		yield return new WaitForSeconds(0.5f);
		SpawnMoveCoinEff();
		yield return new WaitForSeconds(1.0f);
	}

	public void SpawnMoveCoinEff() {

		GameObject moveCoinEff = null;

		if (currentEarnedCoinEffectType == EarnedCoinEffectType.PurchasedTicketEffct)
		{
			moveCoinEff = PoolManager.Pools["Game"].Spawn(prefabMoveTicketEff).gameObject;
			MonoSingleton<SoundManager>.Instance.PlaySound (SoundType.sfx_adpass_fly);
		}
		else {
			moveCoinEff = PoolManager.Pools["Game"].Spawn(prefabMoveCoinEff).gameObject;
			MonoSingleton<SoundManager>.Instance.PlaySound (SoundType.sfx_coin_jackpot_2);
		}

		if (isTicketMachine) {
			moveCoinEff.transform.position = getTicketIcon.position;
		} else {
			moveCoinEff.transform.position = earnedCoinIcon.position;
		}

		moveCoinEff.transform.SetParent (effectRoot.transform);
		moveCoinEff.transform.localScale = Vector3.one;

		moveCoinEffList.Add (moveCoinEff);

		// The destination defaults to the coin total and switches to the ticket total for the
		// ticket type. It is stored in the field for the end effect.
		destPos = totalCoinIcon.position;
		if (currentEarnedCoinEffectType == EarnedCoinEffectType.PurchasedTicketEffct)
		{
			destPos = totalTicketIcon.position;
		}

		// The completion runs 0.25 s later and credits whatever EarnedCoin holds at that moment.
		// Example: a count-up of 1234 leaves EarnedCoin at 1234, which is added once to
		// GameDataManager.coin.
		moveCoinEff.transform.DOMove(destPos, 0.25f).OnComplete(() => {

			// Returns every tracked move effect to the pool, not only the one this tween moved.
			DespawnAllMoveCoinEff();

			if (currentEarnedCoinEffectType == EarnedCoinEffectType.PurchasedTicketEffct)
			{
				if (isTicketMachine)
				{
					GameDataManager.ticket += machineGetTicket;
				}
				else {
					GameDataManager.ticket += EarnedCoin;	
				}
			}
			else {
				
				GameDataManager.coin += EarnedCoin;
			}

			SpawnMoveCoinEndEff();
			MonoSingleton<UIManager>.Instance.RefreshUpgradeButtons();
		});
	}

	/// <summary>
	/// Places the end effect at destPos under uiCamera; of the end effects, only the machine ticket
	/// path plays a sound here.
	/// </summary>
	public void SpawnMoveCoinEndEff() {

		GameObject moveCoinEndEff = null;
		if (currentEarnedCoinEffectType == EarnedCoinEffectType.PurchasedTicketEffct)
		{
			moveCoinEndEff = PoolManager.Pools["Game"].Spawn(prefabMoveTicketEndEff).gameObject;
			if (isTicketMachine) {
				MonoSingleton<SoundManager>.Instance.PlaySound (SoundType.sfx_adpass_get);
			}
		}
		else {
			moveCoinEndEff = PoolManager.Pools["Game"].Spawn(prefabMoveCoinEndEff).gameObject;
		}

		moveCoinEndEff.transform.position = destPos;
		moveCoinEndEff.transform.SetParent (uiCamera.transform);
		moveCoinEndEff.transform.localScale = Vector3.one;

		moveCoinEndEffList.Add (moveCoinEndEff);

		// Each call starts its own 1 s timer, and whichever timer fires first despawns all tracked
		// end effects.
		StartCoroutine (processSpawnMoveCoinEndEff ());
	}

	IEnumerator processSpawnMoveCoinEndEff() {
		yield return new WaitForSeconds (1.0f);
		DespawnAllMoveEndCoinEff ();
	}

	/// <summary>
	/// Splits the amount into ten steps of earnedCoin / 10, adding the remainder on the first step,
	/// so the counter ends exactly at earnedCoin. For 57 it shows 12, 17, …, 57; amounts under 10
	/// appear whole on the first step.
	/// </summary>
	IEnumerator processSpawnAllCoinEff(int earnedCoin, EarnedCoinEffectType type = EarnedCoinEffectType.EarnedCoinEffct) {

		currentEarnedCoinEffectType = type;
		isTicketMachine = false;

		int dividedCoin = earnedCoin / 10;
		int remains = earnedCoin % 10;

		MonoSingleton<SoundManager>.Instance.PlayLoopSound (SoundType.sfx_coin_loop);

		// Resets the mapped GameDataManager counter before counting. The ten 0.05 s steps take
		// about 0.5 s, followed by 1.5 s in processSpawnAllMoveCoinEff.
		EarnedCoin = 0;

		for (int i = 0; i < 10; i++)
		{
			yield return new WaitForSeconds(0.05f);
			SpawnCoinEff();
			EarnedCoin += dividedCoin;
			if (i == 0)
			{
				EarnedCoin += remains;	
			}
		}
		// Yielding on the nested coroutine keeps the loop sound playing until the move sequence
		// has finished.
		yield return StartCoroutine (processSpawnAllMoveCoinEff ());

		MonoSingleton<SoundManager>.Instance.StopLoopSound ();
		MonoSingleton<UIManager>.Instance.RefreshUpgradeButtons();
	}

	/// <summary>
	/// Uses the same ten-step count-up as processSpawnAllCoinEff, but always on the earned counter;
	/// one jackpot effect replaces the per-step coins.
	/// </summary>
	IEnumerator processSpawnAllJackPotCoinEff(int earnedCoin) {
		currentEarnedCoinEffectType = EarnedCoinEffectType.EarnedCoinEffct;
		isTicketMachine = false;

		int dividedCoin = earnedCoin / 10;
		int remains = earnedCoin % 10;

		MonoSingleton<SoundManager>.Instance.PlaySound (SoundType.sfx_coin_jackpot);

		SpawnJackPotCoinEff ();

		EarnedCoin = 0;

		for (int i = 0; i < 10; i++)
		{
			yield return new WaitForSeconds(0.05f);
			EarnedCoin += dividedCoin;
			if (i == 0)
			{
				EarnedCoin += remains;	
			}
		}
		yield return StartCoroutine (processSpawnAllMoveCoinEff ());
		MonoSingleton<UIManager>.Instance.RefreshUpgradeButtons();
	}

	/// <summary>
	/// Placed 3.5 units above the camera at z 0, then parented to the camera at half scale. The
	/// field holds only the latest spawn, which the 4 s coroutine or DespawnJackPotCoinEff returns
	/// to the pool.
	/// </summary>
	public void SpawnJackPotCoinEff() {
		GameObject spawnJackPotCoin = PoolManager.Pools["Game"].Spawn(prefabJackPotCoinEff).gameObject;

		Vector3 pos = camera.transform.position;
		pos.y += 3.5f;
		pos.z = 0;

		spawnJackPotCoin.transform.position = pos;
		spawnJackPotCoin.transform.SetParent (camera.transform);
		spawnJackPotCoin.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);

		jackPotCoinEff = spawnJackPotCoin;

		StartCoroutine (processSpawnJackPotCoinEff ());
	}

	IEnumerator processSpawnJackPotCoinEff() {
		yield return new WaitForSeconds (4.0f);
		DespawnJackPotCoinEff ();
	}

	public void SpawnCoinUseEff(Vector3 pos, CoinUseEffectType type) {

		GameObject coinUseEff = null;
		// Any type other than CoinEffect uses the ticket prefab.
		if (type == CoinUseEffectType.CoinEffect)
		{
			coinUseEff = PoolManager.Pools ["Game"].Spawn (prefabCoinUseEff).gameObject;
		}
		else {
			coinUseEff = PoolManager.Pools ["Game"].Spawn (prefabTicketUseEff).gameObject;
		}

		coinUseEff.transform.position = pos;
		coinUseEff.transform.SetParent (effectRoot.transform);
		coinUseEff.transform.localScale = new Vector3 (1, 1, 1);

		coinUseEffList.Add (coinUseEff);

		coinUseEff.GetComponent<CoinUseEff> ().Init ();
	}

	/// <summary>
	/// Drops a coin at a random point within 2 units either side of the camera and between 0 and
	/// 2.5 below it, at z 0. Its random scale of 0.4 to 0.6 is local to the camera once parented.
	/// </summary>
	void SpawnCoinEff() {

		Vector3 pos = camera.transform.position;
		pos.z = 0;

		GameObject coinEff = PoolManager.Pools ["Game"].Spawn (prefabCoinEff).gameObject;
		float x = pos.x + UnityEngine.Random.Range (-2f, 2.0f);
		float y = pos.y + UnityEngine.Random.Range (0.0f, -2.5f);

		float scale = UnityEngine.Random.Range (0.4f, 0.6f);
		coinEff.transform.position = new Vector3 (x, y, pos.z);
		coinEff.transform.SetParent (camera.transform);
		coinEff.transform.localScale = new Vector3 (scale, scale, scale);

		coinEffList.Add (coinEff);
		coinEff.GetComponent<CoinEff> ().Init ();
	}
	public void DespawnJackPotCoinEff() {
		// The null check, and resetting the field to null, make repeat calls do nothing.
		if (jackPotCoinEff != null)
		{
			PoolManager.Pools["Game"].Despawn(jackPotCoinEff.transform);
			jackPotCoinEff = null;
		}
	}

	public void DespawnAllCoinEff() {
		for (int i = 0; i < coinEffList.Count; i++) {
			PoolManager.Pools ["Game"].Despawn (coinEffList [i].transform);
		}
		coinEffList.Clear ();
	}

	public void DespawnAllMoveCoinEff() {
		for (int i = 0; i < moveCoinEffList.Count; i++) {
			PoolManager.Pools ["Game"].Despawn (moveCoinEffList [i].transform);
		}
		moveCoinEffList.Clear ();
	}

	public void DespawnAllMoveEndCoinEff() {
		for (int i = 0; i < moveCoinEndEffList.Count; i++) {
			PoolManager.Pools ["Game"].Despawn (moveCoinEndEffList [i].transform);
		}
		moveCoinEndEffList.Clear ();
	}

	/// <summary>
	/// Unlike most spawns here, this effect is not reparented; only its position and scale are set.
	/// </summary>
	public void SpawnInBubbleEff(Vector3 pos) {

		GameObject eff = PoolManager.Pools ["Game"].Spawn (prefabInBubbleEff).gameObject;

		eff.transform.position = pos;
		eff.transform.localScale = Vector3.one;

		eff.GetComponent<InBubbleEff> ().Init ();

		inBubbleEffList.Add (eff);
	}

	public void DespawnInBubbleEff() {
		for (int i = 0; i < inBubbleEffList.Count; i++) {
			PoolManager.Pools ["Game"].Despawn (inBubbleEffList [i].transform);
		}
		inBubbleEffList.Clear ();
	}

	public void SpawnInCoinEff(Vector3 pos) {

		GameObject eff = PoolManager.Pools ["Game"].Spawn (prefabInCoinEff).gameObject;

		eff.transform.position = pos;
		eff.transform.localScale = Vector3.one;

		eff.GetComponent<InCoinEff> ().Init ();

		inCoinEffList.Add (eff);
	}

	public void DespawnInCoinEff() {
		for (int i = 0; i < inCoinEffList.Count; i++) {
			PoolManager.Pools ["Game"].Despawn (inCoinEffList [i].transform);
		}
		inCoinEffList.Clear ();
	}

	public void SpawnBoostStep1Eff(Vector3 pos) {

		GameObject eff = PoolManager.Pools ["Game"].Spawn (prefabBoostStep1Eff).gameObject;

		eff.transform.position = pos;
		eff.transform.localScale = Vector3.one;

		BoostStep1EffList.Add (eff);
	}

	public void DespawnBoostStep1Eff() {
		for (int i = 0; i < BoostStep1EffList.Count; i++) {
			PoolManager.Pools ["Game"].Despawn (BoostStep1EffList [i].transform);
		}
		BoostStep1EffList.Clear ();
	}

	/// <summary>
	/// Despawning the previous one first keeps at most one of these effects. It sits 1.22 units in
	/// front of the camera and is rotated 90° about z in world space.
	/// </summary>
	public void SpawnOmgCameraEff() {
		DespawnOmgCameraEff ();

		GameObject eff = PoolManager.Pools ["Game"].Spawn (prefabOmgCameraEff).gameObject;
		eff.transform.SetParent (camera.transform);
		eff.transform.localPosition = new Vector3(0.0f, 0.0f, 1.22f);
		eff.transform.eulerAngles = new Vector3 (0.0f, 0.0f, 90.0f);
		eff.transform.localScale = Vector3.one;
		omgCameraEff = eff;
	}

	public void DespawnOmgCameraEff() {
		if (omgCameraEff != null)
		{
			PoolManager.Pools["Game"].Despawn(omgCameraEff.transform);
			omgCameraEff = null;
		}
	}

	/// <summary>
	/// Uses the same placement as SpawnOmgCameraEff, but copies build up in the list until
	/// DespawnStep3CameraEff.
	/// </summary>
	public void SpawnStep3CameraEff() {

		GameObject eff = PoolManager.Pools ["Game"].Spawn (prefabStep3CameraEff).gameObject;
		eff.transform.SetParent (camera.transform);
		eff.transform.localPosition = new Vector3(0.0f, 0.0f, 1.22f);
		eff.transform.eulerAngles = new Vector3 (0.0f, 0.0f, 90.0f);
		eff.transform.localScale = Vector3.one;

		step3CameraEffList.Add (eff);
	}

	public void DespawnStep3CameraEff() {
		for (int i = 0; i < step3CameraEffList.Count; i++) {
			PoolManager.Pools ["Game"].Despawn (step3CameraEffList [i].transform);
		}
		step3CameraEffList.Clear ();
	}

	public void SpawnOmgEff() {

		GameObject eff = PoolManager.Pools ["Game"].Spawn (prefabOmgEff).gameObject;
		eff.transform.SetParent (camera.transform);
		eff.transform.localPosition = new Vector3(0.5f, 0.5f, 3.5f);
		eff.transform.localScale = Vector3.one;

		omgEffList.Add (eff);
	}

	public void DespawnAllOmgEff() {
		for (int i = 0; i < omgEffList.Count; i++) {
			PoolManager.Pools ["Game"].Despawn (omgEffList [i].transform);
		}
		omgEffList.Clear ();
	}

	#region detach gold eff
	/// <summary>
	/// The world position takes x from pos minus 6, y from the camera and z 10 beyond the camera,
	/// so pos.y and pos.z are ignored. The scale of 2 is applied after parenting, so it is local to
	/// the camera.
	/// </summary>
	public void SpawnDetachBonusGoldEff(Vector3 pos, int multiply, int gold, int bird) {

		GameObject detachBonusGoldEff =  PoolManager.Pools["Game"].Spawn(prefabDetachBonusGoldEff).gameObject;
		detachBonusGoldEff.transform.position = new Vector3(pos.x - 6.0f, camera.transform.position.y, camera.transform.position.z + 10.0f);
		detachBonusGoldEff.transform.SetParent (camera.transform);

		var rotZ = UnityEngine.Random.Range (-10.0f, 10.0f);
		var scale = 2f;

		detachBonusGoldEff.transform.eulerAngles = new Vector3 (0, 0, rotZ);
		detachBonusGoldEff.transform.localScale = new Vector3(scale, scale, scale);

		detachBonusGoldEffList.Add (detachBonusGoldEff);
		detachBonusGoldEff.GetComponent<DetachBonusGoldEff> ().Init (multiply, gold, bird);
	}
	public void DespawnAllDetachBonusGoldEff() {
		for (int i = 0; i < detachBonusGoldEffList.Count; i++) {
			PoolManager.Pools ["Game"].Despawn (detachBonusGoldEffList [i].transform);
		}
		detachBonusGoldEffList.Clear ();
	}
	#endregion

	#region wtf effect
	public void SpawnWtfEff(Vector3 pos) {

		GameObject wtfEff = null;

		// With int bounds, Range excludes the maximum, so index is 0 or 1 with even odds; w and h
		// below work the same way.
		int index = UnityEngine.Random.Range (0, 2);
		if (index == 0)
		{
			wtfEff =  PoolManager.Pools["Game"].Spawn(prefabOopsEff).gameObject;
		}
		else {
			wtfEff =  PoolManager.Pools["Game"].Spawn(prefabWtfEff).gameObject;
		}

		int w = UnityEngine.Random.Range (0, 2);
		int h = UnityEngine.Random.Range (0, 2);

		var cameraZ = MonoSingleton<CameraManager>.Instance.mainCamera.transform.position.z;
		// The offset size grows with camera distance: z = -20 gives 6. Results outside 2 to 10 are
		// clamped, so a z of 0 or any positive z gives 2.
		var max = cameraZ * -0.3f;
		if (max < 2)
		{
			max = 2;
		}
		else if (max > 10)
		{
			max = 10;
		}

		// Each axis moves between max and 2×max with a random sign, so the effect always lands
		// away from pos; with max 6 that is 6 to 12 units per axis.
		var addW = UnityEngine.Random.Range (max * 1f, max * 2f);
		var addH = UnityEngine.Random.Range (max * 1f, max * 2f);

		if (w == 0)
		{
			addW = -addW;
		}
		if (h == 0)
		{
			addH = -addH;
		}


		float x = pos.x + addW;
		float y = pos.y + addH;

		var rotZ = UnityEngine.Random.Range (-10.0f, 10.0f);
		var scale = UnityEngine.Random.Range (2f, 3f);

		wtfEff.transform.position = new Vector3 (x, y, pos.z);
		wtfEff.transform.SetParent (camera.transform);
		wtfEff.transform.eulerAngles = new Vector3 (0, 0, rotZ);
		wtfEff.transform.localScale = new Vector3(scale, scale, scale);

		wtfEffList.Add (wtfEff);
		wtfEff.GetComponent<WtfEff> ().Init ();
	}
	public void DespawnAllWtfEff() {
		for (int i = 0; i < wtfEffList.Count; i++) {
			PoolManager.Pools ["Game"].Despawn (wtfEffList [i].transform);
		}
		wtfEffList.Clear ();
	}
	#endregion


	#region birdDeadEffect

	// show bird1 dead effect or turtle dead effect.
	public void ShowBirdDeadEffect(Vector3 pos , int birdIndex , int weightIndex)
	{
		// birdIndex is one-based into prefabBirdDeadEffect, so 0 or a value past the array length
		// throws. The effect is instantiated rather than pooled, so cleanup uses Destroy.
		GameObject newEffect = GameObject.Instantiate (prefabBirdDeadEffect [birdIndex - 1]);
		pos.y = GameUtils.GetHeightValueForBirdDeadEffect (birdIndex);
		newEffect.transform.position = pos;

		var scale = GameUtils.GetScaleValueForBirdDeadEffect (birdIndex, weightIndex);
		newEffect.transform.localScale = new Vector3 (scale, scale, scale);

		// Any child TextMesh has its text cleared, so the prefab's own text never shows.
		TextMesh textMesh = newEffect.GetComponentInChildren<TextMesh>();
		if (textMesh != null) {
			textMesh.text = string.Empty;
		}

		birdDeadEffectList.Add (newEffect);
	}

	/// <summary>
	/// Destroys every entry in birdDeadEffectList, whatever bird index created it.
	/// </summary>
	public void DestroyBird1DeadEffect()
	{
		for (int i = 0; i < birdDeadEffectList.Count;i++)
		{
			Destroy (birdDeadEffectList [i]);
		}
		birdDeadEffectList.Clear ();
	}
	#endregion

	#region destroyEffect

	/// <summary>
	/// Keeps at most one destroy effect: any previous one is destroyed before the new one is
	/// instantiated. Only gumScale.x sets the uniform scale.
	/// </summary>
	public void ShowDestroyEffect(Vector3 pos , Vector3 gumScale)
	{
		if (destroyEffect != null) {
			Destroy (destroyEffect);
			destroyEffect = null;
		}

		destroyEffect = GameObject.Instantiate (prefabDestroyEffect);
		pos.y = -0.24f;
		destroyEffect.transform.position = pos;

		var scale = gumScale.x;
		destroyEffect.transform.localScale = new Vector3 (scale, scale, scale);

		// Moves the child named CameraDestPos to world height 1.76, keeping its x and z. The
		// prefab must have this direct child, or the position access throws.
		Vector3 cameraDestPos = destroyEffect.transform.Find ("CameraDestPos").position;
		cameraDestPos.y = 1.76f;
		destroyEffect.transform.Find ("CameraDestPos").position = cameraDestPos;

		destroyEffect.GetComponent<SkeletonAnimation>().skeleton.SetSkin(GameUtils.GetCurrentGumSkinName());

	}

	public void DestroyDestroyEffect()
	{
		if (destroyEffect != null) {
			Destroy (destroyEffect);
			destroyEffect = null;
		}
	}

	#endregion
}
