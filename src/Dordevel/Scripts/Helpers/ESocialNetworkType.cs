public enum ESocialNetworkType {
	Facebook,
	GameCenter,
	GooglePlay,
	AmazonGameCircle
}
