namespace Assets.Source.Utilities
{
    public interface ISingleton
    {
        void singleton();
    }
}
