// Stand-in for the Google2u asset's interfaces, which its generated tables implement.
namespace Google2u
{
    public interface IGoogle2uDB { }

    public interface IGoogle2uRow { }
}
