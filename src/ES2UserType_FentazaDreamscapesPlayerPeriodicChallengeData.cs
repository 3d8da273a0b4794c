/*
 * Saves and loads a periodic challenge record field by field, unwrapping each obscured value to
 * its plain type on write and wrapping it again on read.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class ES2UserType_FentazaDreamscapesPlayerPeriodicChallengeData : ES2Type
{
	public ES2UserType_FentazaDreamscapesPlayerPeriodicChallengeData() : base(typeof(Fentaza.Dreamscapes.PlayerPeriodicChallengeData)) {}
	
	public override void Write(object obj, ES2Writer writer)
	{
		Fentaza.Dreamscapes.PlayerPeriodicChallengeData data = (Fentaza.Dreamscapes.PlayerPeriodicChallengeData) obj;
		// Fields go out in a fixed order that Read must consume identically; reordering either
		// side misaligns every later field.
		writer.Write<string>((string) data.challengeID.Value);
		writer.Write<int>((int) data.level.Value);
		writer.Write<int>((int) data.life.Value);
		writer.Write<double>((double) data.lifeLastChanged.Value);
		writer.Write<string>(data.claimRewardList.ToStringList());
	}
	
	public override object Read(ES2Reader reader)
	{
		// Fills a fresh instance through the two-argument overload, so both load paths share one
		// field order.
		Fentaza.Dreamscapes.PlayerPeriodicChallengeData data = new Fentaza.Dreamscapes.PlayerPeriodicChallengeData();
		Read(reader, data);
		return data;
	}
	
	public override void Read(ES2Reader reader, object c)
	{
		Fentaza.Dreamscapes.PlayerPeriodicChallengeData data = (Fentaza.Dreamscapes.PlayerPeriodicChallengeData) c;
		data.challengeID.Value = (ObscuredString) reader.Read<string>();
		data.level.Value = (ObscuredInt) reader.Read<int>();
		data.life.Value = (ObscuredInt) reader.Read<int>();
		data.lifeLastChanged.Value = (ObscuredDouble) reader.Read<double>();
		// Replaces the reward collection outright rather than filling the existing one.
		data.claimRewardList = new Fentaza.Dreamscapes.ObscuredStringReactiveCollection(reader.ReadList<string>());
	}
}
