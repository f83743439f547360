/// <summary>
/// Fixed UI message strings; most are plain text, while the two confirm messages are format strings
/// with a {0} slot and an embedded sprite tag.
/// </summary>
public class TextDefined
{	
	public const string Owned = "Owned";
	public const string CoinGemShopInfo = "BUY GEM AND CRAFT ALL SWORDS";
	public const string TicketShopInfo = "BUY THE TICKETS AND JOIN THE EVENT!";
	public const string NotEnoughCoin = "YOU HAVEN'T GOT ENOUGH COINS!";
	public const string NotEnoughGem = "YOU HAVEN'T GOT ENOUGH GEMS!";
	public const string NotEnoughSwordSpells = "YOU HAVEN'T GOT ENOUGH SWORD SPELLS!";
	public const string NotEnoughHeroSpells = "YOU HAVEN'T GOT ENOUGH HERO SPELLS!";
	public const string NotEnoughPetSpells = "YOU HAVEN'T GOT ENOUGH PET SPELLS!";
	public const string NotEnoughMaterial = "YOU HAVEN'T GOT ENOUGH MATERIALS!";
	public const string NotEnoughFlag = "YOU HAVEN'T GOT ENOUGH FLAGS!";
	/// <summary>
	/// Filled through string.Format, so {0} receives the amount; the sprite tag is TextMeshPro rich
	/// text equal to TextIconDefine.GEM (and COIN on the next line), and any literal brace added
	/// here would need doubling.
	/// </summary>
	public const string NotEnoughGemConfirm = "没有足够的 <sprite=\"text_icon\" name=\"gem\"/>{0}\n要买一些么?";
	public const string NotEnoughCoinConfirm = "没有足够的 <sprite=\"text_icon\" name=\"coin\"/>{0}\n要买一些么?";
	public const string SureConfirm = "Are you sure?";
	public const string PurcharseSuccess = "Purcharse Successfully";
	public const string NotEnoughCandy = "Not enough candy!";
	public const string NotEnoughTicket = "Not enough ticket!";
	public const string BuyPackConfirm = "Do you want to buy this pack?";

	/// <summary>
	/// The \n escapes force line breaks at fixed points in the text.
	/// </summary>
	public const string HalloweenTipInfo = "This piece of art represents how far you've unlocked all the characters and weapons in\nTrick or Treat event.\nTry your best to uncover them all!";
	
}

/// <summary>
/// TextMeshPro sprite tags to splice into text; each names a sprite asset (text_icon, text_spells
/// or ControlButtons) and a sprite inside it, and both must exist for the icon to render.
/// </summary>
public class TextIconDefine
{
	public const string CLOCK = "<sprite=\"text_icon\" name=\"clock\"/>";
	public const string COIN = "<sprite=\"text_icon\" name=\"coin\"/>";
	public const string GEM = "<sprite=\"text_icon\" name=\"gem\"/>";
	public const string CSPELLS = "<sprite=\"text_spells\" name=\"hero\"/>";
	public const string WSPELLS = "<sprite=\"text_spells\" name=\"sword\"/>";
	public const string PSPELLS = "<sprite=\"text_spells\" name=\"pet\"/>";
	public const string COIN_GEM = "<sprite=\"text_icon\" name=\"coin_gem\"/>";
	public const string CANDY = "<sprite=\"text_icon\" name=\"candy\"/>";
	public const string TICKET = "<sprite=\"text_icon\" name=\"ticket\"/>";
	public const string ATK1 = "<sprite=\"ControlButtons\" name=\"btn_attack1\">";
	public const string ATK2 = "<sprite=\"ControlButtons\" name=\"btn_attack2\">";
	public const string JUMP = "<sprite=\"ControlButtons\" name=\"btn_up\">";
	public const string FLAG = "<sprite=\"text_icon\" name=\"flag\">";
}
