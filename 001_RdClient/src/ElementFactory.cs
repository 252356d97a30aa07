/*
 * Turns an integer type code into a new Element subclass placed in the given rectangle, passing
 * every new element the host and render options the factory was built with. The factory keeps no
 * other state, so one instance can build any number of elements, and all of them share the same
 * host and options references.
 */
using System;
using System.Drawing;
using System.Globalization;

internal sealed class ElementFactory
{
    private ItemHost m_host;
    private RenderOptions m_options;

    /// <param name="host"></param>
    /// <param name="options"></param>
    internal ElementFactory(ItemHost host, RenderOptions options)
    {
        m_host = host;
        m_options = options;
    }

    /// <summary>
    /// Create element of the given type within the bounds
    /// </summary>
    /// <param name="bounds"></param>
    /// <param name="elementType"></param>
    /// <returns></returns>
    public Element CreateElement(Rectangle bounds, int elementType)
    {
        Element element = null;
        switch (elementType)
        {
            case 0:
                element = new TextElement(this.m_host, this.m_options, bounds);
                break;
            case 1:
                element = new ImageElement(this.m_host, this.m_options, bounds);
                break;
            case 2:
                element = new ShapeElement(this.m_host, this.m_options, bounds);
                break;
            // The codes jump from 2 to 4 and from 5 to 16, so 3, 6 through 15, any negative code
            // and anything above 16 all fall to the default branch.
            case 4:
                element = new LineElement(this.m_host, this.m_options, bounds);
                break;
            case 5:
                element = new GroupElement(this.m_host, this.m_options, bounds);
                break;
            case 16:
                element = new TableElement(this.m_host, this.m_options, bounds);
                break;

            // An unknown code throws NotSupportedException instead of returning null, so at the
            // return below element is never null.
            default:
                throw new NotSupportedException(ResourceKeyDecoder.Decode(-287590124) + elementType.ToString(CultureInfo.InvariantCulture) + ResourceKeyDecoder.Decode(-287583168));
        }

        return element;
    }
}
