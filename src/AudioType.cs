/// <summary>
/// The music tracks, each a clip of that name in Resources/music.
/// </summary>
public enum AudioType {
	m_arena,
	m_ship,
	m_rome
}
