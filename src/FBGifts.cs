// Facebook gift kinds, parsed by name; the int value is part of the key "FB-Gifts-{n}".
public enum FBGifts
{
	daily,
	request,
	unknown
}
