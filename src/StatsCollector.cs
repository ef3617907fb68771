/*
 * Drives the skills screen: it holds the spendable skill-point count, lets the player spend points
 * or diamonds to raise attribute bases, and renders each stat as a colored NGUI label. Both point
 * counters are written to CharPrefs on every assignment, and skillPoints also raises OnSkill.
 * Start migrates legacy per-stat keys, loads the counters and activates both price experiments
 * before any price is read. Each *Purchase method stores its matching *LevelUp in
 * purchaseSkillAction and then calls PurchaseSkill, which grants a point and runs that action.
 * Every level-up spends a point, calls CollectStats to redraw labels and buttons, and saves
 * CharPrefs.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/Stats/Stats Collector")]
public class StatsCollector : MonoBehaviour {
	
	/// <summary>
	/// CollectStats rebuilds stat labels and buttons only while this object is active in the
	/// hierarchy; the skill-point counter label updates regardless.
	/// </summary>
	public GameObject 	skillsCamera;	
	
	// Character
	public PlayerHealth		health;
	public CharacterAttributeList attributes;
	public Experience		experience;
	public DayTimeManager	time;
	public InvEquipment		equipment;
	
	// Talents
	public TalentRoot		talents;
	
	// Stats values labels
	public UILabel 	healthStats;
	
	public UILabel 	manaStats;
	
	public UILabel 	flySpeedStats;
	
	public UILabel 	swordAttackStats;
	public UILabel 	magicAttackStats;
	public UILabel	bowAttackStats;
	public UILabel	digSpeedStats;

	public UILabel 	lootStats;
	public UILabel 	walkStats;
	public UILabel	bowStats;
	public UILabel	gunStats;
	
	public UILabel 	breathStats;
	
	public UILabel	resetStats;
	public UIButton	resetButton;
	
	// Purchase funcs
	public NumberExperiment skillPointCost;
	/// <summary>
	/// Diamond price per spent point when resetting; ResetSkillCost and the reset label multiply it
	/// by the number of points spent.
	/// </summary>
	public NumberExperiment skillPointResetCost;
	
	public AudioClip purchaseSound;
	public UILabel skillPointsLabel;
	/// <summary>
	/// Every label in this array shows the single-point price, set once in Start.
	/// </summary>
	public UILabel[] purchaseSkillLabel;
	/// <summary>
	/// Purchase groups for the four capped stats; ActivatePurchase and DeactivatePurchase expect
	/// each one to hold a UILabel and a UIButtonMessage among its children.
	/// </summary>
	public GameObject purchaseLoot;
	public GameObject purchaseWalk;
	public GameObject purchaseFly;
	public GameObject purchaseDig;
	
	/// <summary>
	/// These sprites are enabled while points remain and disabled at zero; the four capped-stat
	/// sprites below are also toggled by their caps.
	/// </summary>
	public UISlicedSprite[] unlimitedButtons;
	public UISlicedSprite lootButton;
	public UISlicedSprite walkButton;
	public UISlicedSprite flyButton;
	public UISlicedSprite digButton;
	
	/// <summary>
	/// Count of points bought with diamonds, which CalculateSkillPoints adds to the earned total.
	/// </summary>
	private int _purchasedSkillPoints;
	
	/// <summary>
	/// Starting points, also the fallback when no saved count exists.
	/// </summary>
	private int _skillPoints = 5;
	
	/// <summary>
	/// Raised with the new count on each skillPoints assignment, including the load in Start.
	/// </summary>
	public event System.Action<int> OnSkill;
	
	/// <summary>
	/// Looks up an attribute by stat id through the attribute list.
	/// </summary>
	public CharacterAttribute this[InvStat.Identifier id] {
		get {
			return attributes[id];
		}
	}
	
	/// <summary>
	/// Each assignment writes the value to CharPrefs under the key that CalculateSkillPoints reads,
	/// so the property and that key stay equal.
	/// </summary>
	public int purchasedSkillPoints {
		get {
			return _purchasedSkillPoints;
		}
		set {
			_purchasedSkillPoints = value;
			CharPrefs.Current().SetInt("Purchased Skill Points", _purchasedSkillPoints);
		}	
	}
	/// <summary>
	/// Each assignment persists the value and notifies listeners, so every increment or decrement
	/// in the level-up methods is saved and broadcast one at a time.
	/// </summary>
	public int skillPoints {
		set {
			_skillPoints = value;
			CharPrefs.Current().SetInt("Skill Points", _skillPoints);
			if(OnSkill != null)
				OnSkill(value);
		}
		get {
			return _skillPoints;
		}
	}
	
	/// <summary>
	/// Moves a value saved under an old per-stat key into the attribute's base max. The default of
	/// -1 marks a missing key, so only stored values of zero or more are applied.
	/// </summary>
	private void FixObsolete(InvStat.Identifier id, string key)
	{
		float val = CharPrefs.Current().GetFloat(key, -1);
		if(val >= 0f)
		{
			var attr = attributes[id];
			attr.baseMaxValue = val;
			attr.Save();
			CharPrefs.Current().DeleteKey(key);
		}			
	}
	
	/// <summary>
	/// The legacy keys are applied before the skill points load. Each is moved into the stored
	/// attribute value, so it applies once and a later reset or level-up wins.
	/// </summary>
	public void Start() 
	{
		// legacy data fix /////////////////////////////////////////////////
		FixObsolete(InvStat.Identifier.SwordDamage, "Sword modifier");
		FixObsolete(InvStat.Identifier.MagicDamage, "Magic modifier");
		FixObsolete(InvStat.Identifier.BowForce, "Bow Force modifier");
		FixObsolete(InvStat.Identifier.BowDamage, "Arrow Damage modifier");
		FixObsolete(InvStat.Identifier.GunDamage, "Gun Power modifier");
		FixObsolete(InvStat.Identifier.LootDistance, "Loot Distance modifier");
		FixObsolete(InvStat.Identifier.Speed, "Forward Speed modifier");
		FixObsolete(InvStat.Identifier.FlySpeed, "Fly Speed modifier");
		FixObsolete(InvStat.Identifier.DigSpeed, "Digging Speed modifier");
		////////////////////////////////////////////////////////////////////
		
		skillPoints = CharPrefs.Current().GetInt("Skill Points", _skillPoints);
		purchasedSkillPoints = CharPrefs.Current().GetInt("Purchased Skill Points", _purchasedSkillPoints);
		// Both experiments are activated before their Value is read below.
		skillPointCost.Activate();
		skillPointResetCost.Activate();
		foreach(var lbl in purchaseSkillLabel)
			lbl.text = skillPointCost.Value.ToString();
		RefreshSkillPointsLabel();
	}
	
	
	/// <summary>
	/// Persists the whole attribute list; ResetSkills relies on this because ResetAttribute only
	/// refreshes.
	/// </summary>
	public void Save() {
		attributes.Save();
	}
	
	/// <summary>
	/// Hides the counter at zero points instead of showing 0.
	/// </summary>
	private void RefreshSkillPointsLabel() {
		skillPointsLabel.enabled = skillPoints > 0;
		skillPointsLabel.text = skillPoints.ToString();			
	}
	
	/// <summary>
	/// Converts diamonds straight into a stat level. When the balance covers cost, it spends the
	/// diamonds, adds points to both the purchased and spendable counts, records the goal, then
	/// runs purchaseSkillAction, whose skillPoints &gt; 0 check now passes and spends the point.
	/// The action must be assigned first, which every *Purchase method does. If a capped stat is
	/// already at its limit, the action does nothing and the bought point stays spendable. Without
	/// enough diamonds it only sends ShowMoreDiamond to this GameObject.
	/// </summary>
	private void PurchaseSkill(int cost, int points = 1) {
		if(DiamondManager.value >= cost) {
			DiamondManager.Spend(cost);
			purchasedSkillPoints += points;
			skillPointCost.Variant.TrackGoal("Purchased", cost);
			skillPoints += points;
			purchaseSkillAction();
			if(!NGUITools.mute)
				NGUITools.PlaySound(purchaseSound);
		}
		else
			SendMessage("ShowMoreDiamond");
	}
	
	/// <summary>
	/// Total points the character has earned: 5 to start, then for each level reached 1 point for
	/// levels 1 to 10, 2 for levels 11 to 29, 3 for later levels below maxLvl and 20 for maxLvl,
	/// plus purchased points read from CharPrefs. Levels past maxLvl add nothing. For example,
	/// curLvl 12 with nothing purchased gives 5 + 10 + 2×2 = 19.
	/// </summary>
	public int CalculateSkillPoints() {
		int result = 5;
		for (var i = 1; i <= experience.curLvl; i++) {
			if (i <= 10)
				result += 1;
			else if (i <= 29)
				result += 2;
			else if (i <= experience.maxLvl - 1)
				result += 3;
			else if (i <= experience.maxLvl)
				result += 20;
		}
		result += CharPrefs.Current().GetInt("Purchased Skill Points", 0);
		return result;		
	}
	
	/// <summary>
	/// Sets the base and calls Refresh but does not save; ResetSkills saves once afterwards through
	/// Save.
	/// </summary>
	private void ResetAttribute(InvStat.Identifier id, float value)
	{
		var attr = attributes[id];
		attr.baseMaxValue = value;
		attr.Refresh();
	}
	
	/// <summary>
	/// Returns the twelve skill attributes to their starting bases (health and mana 100, breath 30,
	/// dig speed 1, the rest 0), then saves, refreshes talents and redraws. It does not touch
	/// skillPoints; ResetSkillsPurchase restores those.
	/// </summary>
	public void ResetSkills(){
		ResetAttribute(InvStat.Identifier.Health, 100);
		ResetAttribute(InvStat.Identifier.Mana, 100);
		ResetAttribute(InvStat.Identifier.Breath, 30f);
		ResetAttribute(InvStat.Identifier.SwordDamage, 0);
		ResetAttribute(InvStat.Identifier.MagicDamage, 0);
		ResetAttribute(InvStat.Identifier.BowForce, 0);
		ResetAttribute(InvStat.Identifier.BowDamage, 0);
		ResetAttribute(InvStat.Identifier.GunDamage, 0);
		ResetAttribute(InvStat.Identifier.LootDistance, 0);
		ResetAttribute(InvStat.Identifier.Speed, 0);
		ResetAttribute(InvStat.Identifier.FlySpeed, 0f);
		ResetAttribute(InvStat.Identifier.DigSpeed, 1);
		Save();
        talents.Refresh();
		CollectStats();
	}
	
	/// <summary>
	/// Points spent so far are the earned total minus the unspent count, clamped at zero; for
	/// example, 19 earned and 4 unspent gives 15 times the reset price.
	/// </summary>
	public int ResetSkillCost
	{
		get {
			var toReset = Mathf.Max(0, CalculateSkillPoints() - skillPoints);
			return toReset * (int)skillPointResetCost.Value;
		}
	}
	
	public void ResetSkillsPurchase(){
		// Adding the difference sets skillPoints to the full earned total before the bases return
		// to their starting values.
		skillPoints += CalculateSkillPoints() - skillPoints;
		ResetSkills();
	}
	
	/// <summary>
	/// Shows the point price and enables the button message for a capped stat that is still below
	/// its limit.
	/// </summary>
	private void ActivatePurchase(GameObject obj) {
		obj.GetComponentInChildren<UILabel>().text = skillPointCost.Value.ToString();
		obj.GetComponentInChildren<UIButtonMessage>().enabled = true;
	}
	
	/// <summary>
	/// Shows -- and disables the button message once a capped stat reaches its limit.
	/// </summary>
	private void DeactivatePurchase(GameObject obj) {
		obj.GetComponentInChildren<UILabel>().text = "--";
		obj.GetComponentInChildren<UIButtonMessage>().enabled = false;
	}
	
	/// <summary>
	/// Builds NGUI color markup: the translated caption, the start tag and the base rounded to a
	/// whole number, closed by [-]. When maxValue differs from the base, the difference is appended
	/// in cyan; base 100 with max 120 gives the caption followed by [00FF00]100[-]
	/// [00FFFF](+20)[-].
	/// </summary>
	private string CreateStatLabel_INTERNAL(string sheet, CharacterAttribute attr, string start){
		string result = T.UI(sheet) + start + attr.baseMaxValue.ToString("F0") + "[-]";
		if(!Mathf.Approximately(attr.maxValue, attr.baseMaxValue))
			result += " [00FFFF](+" + (attr.maxValue - attr.baseMaxValue).ToString("F0") + ")[-]";
		return result;
	}
	
	private string CreateStatLabel(string sheet, CharacterAttribute attr) {
		return CreateStatLabel_INTERNAL(sheet, attr, " [00FF00]");
	}
	
	/// <summary>
	/// Same as CreateStatLabel, but prefixes the base with a plus sign, as used for the damage and
	/// force stats.
	/// </summary>
	private string CreateStatLabelPlus(string sheet, CharacterAttribute attr) {
		return CreateStatLabel_INTERNAL(sheet, attr, " [00FF00]+");
	}
	/// <summary>
	/// Redraws the skills screen. Capped stats are yellow when their base has reached the cap and
	/// green otherwise, and they show the current value's excess over the base in cyan. They enable
	/// their sprite and purchase group only while strictly under the cap, and the final block
	/// overrides those sprites when no points remain.
	/// </summary>
	public void CollectStats() {
		RefreshSkillPointsLabel();
		// While the skills view is hidden, only the counter label is refreshed.
		if(!skillsCamera.activeInHierarchy) return;
		
		var lootDistance = attributes.GetMax(InvStat.Identifier.LootDistance);
		var forwardSpeed = attributes.GetMax(InvStat.Identifier.Speed);
		var maxFlySpeed = attributes.GetMax(InvStat.Identifier.FlySpeed);
		// Dig speed uses a lower bound, since a smaller base is better.
		var digSpeed = attributes.GetMin(InvStat.Identifier.DigSpeed);
		
		// Basic attributes
		healthStats.text = CreateStatLabel("Player Health:", attributes[InvStat.Identifier.Health]);
		manaStats.text = CreateStatLabel("Player Mana:", attributes[InvStat.Identifier.Mana]);	
		breathStats.text = CreateStatLabel("Underwater Breath:", attributes[InvStat.Identifier.Breath]);
		
		// Combat stats
		swordAttackStats.text = CreateStatLabelPlus("Sword Damage:", attributes[InvStat.Identifier.SwordDamage]);			
		magicAttackStats.text = CreateStatLabelPlus("Magic Damage:", attributes[InvStat.Identifier.MagicDamage]);
		bowStats.text = CreateStatLabelPlus("Bow Shoot Force:", attributes[InvStat.Identifier.BowForce]);
		bowAttackStats.text = CreateStatLabelPlus("Arrow Damage:", attributes[InvStat.Identifier.BowDamage]);
		gunStats.text = CreateStatLabelPlus("Gun Power:", attributes[InvStat.Identifier.GunDamage]);
		
		// Movement
		lootStats.text = T.UI("Loot Distance:");
		// Mathf.Approximately keeps accumulated float steps such as 0.1 from missing the exact
		// cap.
		lootStats.text += Mathf.Approximately(lootDistance.baseMaxValue, lootDistance.absoluteMax) ? " [FFFF00]+" : " [00FF00]+";
		lootStats.text += lootDistance.baseMaxValue.ToString("F1") + "[-]";
		walkStats.text = T.UI("Walk Speed:");
		walkStats.text += Mathf.Approximately(forwardSpeed.baseMaxValue, forwardSpeed.absoluteMax) ? " [FFFF00]+" : " [00FF00]+";
		walkStats.text += forwardSpeed.baseMaxValue.ToString("F2") + "[-]";
		flySpeedStats.text = T.UI("Fly Speed:");
		flySpeedStats.text += Mathf.Approximately(maxFlySpeed.baseMaxValue, maxFlySpeed.absoluteMax) ? " [FFFF00]+" : " [00FF00]+";
		flySpeedStats.text +=  maxFlySpeed.baseMaxValue.ToString("F1") + "[-]";

		// The dig base is shown inverted and scaled: base 1 shows 0.0 and base 0.9 shows 1.0.
		float digSpeedToDisplay = (1f - digSpeed.baseMaxValue) * 10;
		digSpeedStats.text = T.UI("Dig speed:");
		// Dig compares with a 0.01 tolerance, matching its 0.01 step.
		digSpeedStats.text += Helper.Approximately(digSpeed.baseMaxValue, digSpeed.absoluteMin, 0.01f) ? " [FFFF00]+" : " [00FF00]+";
		digSpeedStats.text +=  digSpeedToDisplay.ToString("F1") + "[-]";
		
		// Same spent-points figure as ResetSkillCost; the reset button greys out when nothing has
		// been spent.
		var skillPointsToReset = Mathf.Max(0, CalculateSkillPoints() - skillPoints);
		resetStats.text = (skillPointsToReset * (int)skillPointResetCost.Value).ToString();
		resetButton.isEnabled = skillPointsToReset != 0;
		resetButton.UpdateColor(skillPointsToReset != 0, true);
		// Highlight attribute growth
		if(!Mathf.Approximately(lootDistance.baseMaxValue, lootDistance.value))
			lootStats.text += " [00FFFF](+" + (lootDistance.value - lootDistance.baseMaxValue).ToString("F1") + ")[-]";
		// Both tests are needed, so a base a hair under the cap, within float tolerance, counts as
		// maxed and its purchase is switched off.
		if(lootDistance.baseMaxValue < lootDistance.absoluteMax && !Mathf.Approximately(lootDistance.baseMaxValue, lootDistance.absoluteMax)){
			lootButton.enabled = true;
			ActivatePurchase(purchaseLoot);
		} else{
			lootButton.enabled = false;
			DeactivatePurchase(purchaseLoot);
		}
			
		if(!Mathf.Approximately(forwardSpeed.baseMaxValue, forwardSpeed.value))
			walkStats.text += " [00FFFF](+" + (forwardSpeed.value - forwardSpeed.baseMaxValue).ToString("F2") + ")[-]";
		if(forwardSpeed.baseMaxValue < forwardSpeed.absoluteMax && !Mathf.Approximately(forwardSpeed.baseMaxValue, forwardSpeed.absoluteMax)){
			walkButton.enabled = true;
			ActivatePurchase(purchaseWalk);
		} else{
			walkButton.enabled = false;
			DeactivatePurchase(purchaseWalk);
		}
			
		if(!Mathf.Approximately(maxFlySpeed.baseMaxValue, maxFlySpeed.value))
			flySpeedStats.text += " [00FFFF](+" + (maxFlySpeed.value - maxFlySpeed.baseMaxValue).ToString("F1") + ")[-]";
		if(maxFlySpeed.baseMaxValue < maxFlySpeed.absoluteMax && !Mathf.Approximately(maxFlySpeed.baseMaxValue, maxFlySpeed.absoluteMax)){
			flyButton.enabled = true;
			ActivatePurchase(purchaseFly);
		} else{
			flyButton.enabled = false;
			DeactivatePurchase(purchaseFly);
		}
		// The bonus works out to (base - value) × 10 in display units, since a lower dig value is
		// faster; base 0.9 with value 0.85 shows +0.5.
		if(!Helper.Approximately(digSpeed.baseMaxValue, digSpeed.value, 0.01f))
			digSpeedStats.text += " [00FFFF](+" + ((digSpeed.value - 1f) * -10f - digSpeedToDisplay).ToString("F1") + ")[-]";
		// Dig is capped from below, so its button stays live while the base is above absoluteMin.
		if(digSpeed.baseMaxValue > digSpeed.absoluteMin && !Helper.Approximately(digSpeed.baseMaxValue, digSpeed.absoluteMin, 0.01f)){
			digButton.enabled = true;
			ActivatePurchase(purchaseDig);
		} else{
			digButton.enabled = false;
			DeactivatePurchase(purchaseDig);
		}
		
		// With no points left, every upgrade sprite is disabled, overriding the cap checks above;
		// the diamond purchase groups keep the state set there.
		if(skillPoints > 0)
			foreach(var purchase in unlimitedButtons)
				purchase.enabled = true;
		else {
			foreach(var purchase in unlimitedButtons)
				purchase.enabled = false;
			lootButton.enabled = false;
			walkButton.enabled = false;
			flyButton.enabled = false;
			digButton.enabled = false;
		}
	}
	
	/// <summary>
	/// Spends one point and passes 10 to health.HealthLevelUp; the counter setter stores the new
	/// count, then CharPrefs is saved.
	/// </summary>
	private void HealthLevelUp() {
		if(skillPoints > 0) {
			health.HealthLevelUp(10);
			skillPoints--;
			CollectStats();	
			CharPrefs.Current().Save();
		}
	}
	/// <summary>
	/// Picks the level-up to run after the diamond purchase, then charges one point's price.
	/// </summary>
	private void HealthPurchase() {
		purchaseSkillAction = HealthLevelUp;
		PurchaseSkill((int)skillPointCost.Value, 1);
	}
	
	private void ManaLevelUp() {
		if(skillPoints > 0) {
			health.ManaLevelUp(10);
			skillPoints--;
			CollectStats();
			CharPrefs.Current().Save();
		}
	}
	private void ManaPurchase() {
		purchaseSkillAction = ManaLevelUp;
		PurchaseSkill((int)skillPointCost.Value, 1);
	}
	/// <summary>
	/// Breath grows by 5 per point.
	/// </summary>
	private void BreathSkillLevelUp() {
		if(skillPoints > 0) {
			var attr = attributes[InvStat.Identifier.Breath];
			attr.baseMaxValue += 5;
			skillPoints--;
			CollectStats();
			attr.Save();
			CharPrefs.Current().Save();
		}
	}
	private void BreathSkillPurchase() {
		purchaseSkillAction = BreathSkillLevelUp;
		PurchaseSkill((int)skillPointCost.Value, 1);
	}
	
	/// <summary>
	/// Raises the base by 1, deletes the legacy key so FixObsolete cannot overwrite the new value
	/// on a later Start, and saves the attribute.
	/// </summary>
	private void SwordAttackLevelUp() {
		if(skillPoints > 0) { 
			var attr = attributes[InvStat.Identifier.SwordDamage];
			attr.baseMaxValue += 1;
			skillPoints--;
			CollectStats();
			Analytics.LogEvent("Skill", "skill:swordDamage", "level:" + attr.baseMaxValue);
			CharPrefs.Current().DeleteKey("Sword modifier");
			attr.Save();
			CharPrefs.Current().Save();
		}
	}
	private void SwordAttackPurchase() {
		purchaseSkillAction = SwordAttackLevelUp;
		PurchaseSkill((int)skillPointCost.Value, 1);
	}
	
	private void BowAttackLevelUp() {
		if(skillPoints > 0) {
			var attr = attributes[InvStat.Identifier.BowDamage];
			attr.baseMaxValue += 1;
			skillPoints--;
			CollectStats();
			Analytics.LogEvent("Skill", "skill:bowDamage", "level:" + attr.baseMaxValue);
			CharPrefs.Current().DeleteKey("Arrow Damage modifier");
			attr.Save();
			CharPrefs.Current().Save();
		}
	}
	private void BowAttackPurchase() {
		purchaseSkillAction = BowAttackLevelUp;
		PurchaseSkill((int)skillPointCost.Value, 1);
	}
	
	/// <summary>
	/// Bow force grows in steps of 10.
	/// </summary>
	private void BowShootPowerLevelUp() {
		if(skillPoints > 0) { 
			var attr = attributes[InvStat.Identifier.BowForce];	
  			attr.baseMaxValue += 10;
			skillPoints--;
			CollectStats();
			Analytics.LogEvent("Skill", "skill:bowForce", "level:" + attr.baseMaxValue);
			CharPrefs.Current().DeleteKey("Bow Force modifier");
			attr.Save();
			CharPrefs.Current().Save();
		}
	}
	private void BowShootPowerPurchase() {
		purchaseSkillAction = BowShootPowerLevelUp;
		PurchaseSkill((int)skillPointCost.Value, 1);
	}
	
	private void GunAttackLevelUp() {
		if(skillPoints > 0) {
			var attr = attributes[InvStat.Identifier.GunDamage];
			attr.baseMaxValue += 1;
			skillPoints--;
			CollectStats();
			Analytics.LogEvent("Skill", "skill:gunPower", "level:" + attr.baseMaxValue);
			CharPrefs.Current().DeleteKey("Gun Power modifier");
			attr.Save();
			CharPrefs.Current().Save();
		}
	}
	private void GunAttackPurchase() {
		purchaseSkillAction = GunAttackLevelUp;
		PurchaseSkill((int)skillPointCost.Value, 1);
	}
	
	private void MagicAttackLevelUp() {
		if(skillPoints > 0) {
			var attr = attributes[InvStat.Identifier.MagicDamage];
			attr.baseMaxValue += 1;
			skillPoints--;
			CollectStats();
			Analytics.LogEvent("Skill", "skill:magicDamage", "level:" + attr.baseMaxValue);
			CharPrefs.Current().DeleteKey("Magic modifier");
			attr.Save();
			CharPrefs.Current().Save();
		}
	}
	private void MagicAttackPurchase() {
		purchaseSkillAction = MagicAttackLevelUp;
		PurchaseSkill((int)skillPointCost.Value, 1);
	}
	
	/// <summary>
	/// Loot distance rises by 0.1 per point and stops once the base is within float tolerance of
	/// absoluteMax.
	/// </summary>
	private void LootSkillLevelUp() {
		var lootDistance = (attributes[InvStat.Identifier.LootDistance]) as CharacterAttributeMax;
		if(skillPoints > 0 && !Mathf.Approximately(lootDistance.baseMaxValue, lootDistance.absoluteMax)) {
			lootDistance.baseMaxValue += 0.1f;
			skillPoints--;
			CollectStats();
			Analytics.LogEvent("Skill", "skill:lootDistance", "level:" + lootDistance.baseMaxValue);
			CharPrefs.Current().DeleteKey("Loot Distance modifier");
			lootDistance.Save();
			CharPrefs.Current().Save();
		}
	}
	private void LootSkillPurchase() {
		purchaseSkillAction = LootSkillLevelUp;
		PurchaseSkill((int)skillPointCost.Value, 1);
	}
	
	/// <summary>
	/// Walk speed rises by 0.05 per point; the two other movement legacy keys are deleted alongside
	/// the forward one.
	/// </summary>
	private void MoveSpeedLevelUp() {
		var forwardSpeed = (attributes[InvStat.Identifier.Speed]) as CharacterAttributeMax;
		if(skillPoints > 0 && !Mathf.Approximately(forwardSpeed.baseMaxValue, forwardSpeed.absoluteMax)) {
			forwardSpeed.baseMaxValue += 0.05f;
			skillPoints--;
			CollectStats();
			Analytics.LogEvent("Skill", "skill:forwardSpeed", "level:" + forwardSpeed.baseMaxValue);
			CharPrefs.Current().DeleteKey("Forward Speed modifier");
			CharPrefs.Current().DeleteKey("Backward Speed modifier");
			CharPrefs.Current().DeleteKey("Sideway Speed modifier");
			forwardSpeed.Save();
			CharPrefs.Current().Save();
		}
	}
	private void MoveSpeedPurchase() {
		purchaseSkillAction = MoveSpeedLevelUp;
		PurchaseSkill((int)skillPointCost.Value, 1);
	}
	
	/// <summary>
	/// Fly speed rises by 0.1 per point up to absoluteMax.
	/// </summary>
	private void FlySkillLevelUp() {
		var maxFlySpeed = (attributes[InvStat.Identifier.FlySpeed]) as CharacterAttributeMax;
		if(skillPoints > 0 && !Mathf.Approximately(maxFlySpeed.baseMaxValue, maxFlySpeed.absoluteMax)) {
			maxFlySpeed.baseMaxValue += 0.1f;
			skillPoints--;
			CollectStats();
			Analytics.LogEvent("Skill", "skill:flySpeed", "level:" + maxFlySpeed.baseMaxValue);
			CharPrefs.Current().DeleteKey("Fly Speed modifier");
			maxFlySpeed.Save();
			CharPrefs.Current().Save();
		}
	}
	private void FlySkillPurchase() {
		purchaseSkillAction = FlySkillLevelUp;
		PurchaseSkill((int)skillPointCost.Value, 1);
	}
	
	/// <summary>
	/// Dig speed lowers its base by 0.01 per point until it is within 0.01 of absoluteMin;
	/// CollectStats shows each step as +0.1.
	/// </summary>
	private void DigSpeedLevelUp() {
		var digSpeed = (attributes[InvStat.Identifier.DigSpeed]) as CharacterAttributeMin;
		if(skillPoints > 0 && !Helper.Approximately(digSpeed.baseMaxValue, digSpeed.absoluteMin, 0.01f)) {
			digSpeed.baseMaxValue -= 0.01f;
			skillPoints--;
			CollectStats();
			Analytics.LogEvent("Skill", "skill:digSpeed", "level:" + digSpeed.baseMaxValue);
			CharPrefs.Current().DeleteKey("Digging Speed modifier");
			digSpeed.Save();
			CharPrefs.Current().Save();
		}
	}
	private void DigSpeedPurchase() {
		purchaseSkillAction = DigSpeedLevelUp;
		PurchaseSkill((int)skillPointCost.Value, 1);
	}

	
	/// <summary>
	/// Level-up that PurchaseSkill runs after diamonds are spent; each *Purchase method sets it
	/// immediately before that call.
	/// </summary>
	private System.Action purchaseSkillAction;
}
