// PlayHaven reward kinds, parsed from the reward's name.
public enum RewardType
{
	gold
}
