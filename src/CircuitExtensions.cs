/*
 * Расширения для схем на игровом поле: IsWork - поле в режиме работы (компоненты не двигаются,
 * а нажатие на компонент выполняет его действие).
 */
public static class CircuitExtensions
{
    public static bool IsWork(this PlayGround.WorkMode mode)
    {
        return mode == PlayGround.WorkMode.Work;
    }
}
