/*
 * Declares four empty TestPage subclasses, which give distinct page types that share TestPage
 * behaviour.
 */
namespace Pages
{
	public class Page1 : TestPage { }
	public class Page2 : TestPage { }
	public class Page3 : TestPage { }
	public class Page4 : TestPage { }
}
