/// <summary>
/// Что нужно сделать, чтобы применённые настройки вступили в силу; значения упорядочены по
/// возрастанию, и окно настроек берёт наибольшее.
/// </summary>
public enum ApplyType
{
    Nothing,
    RestartScene,
    RestartApplication
}
