namespace IXRIMEX
{
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;

    using ZedGraph;

    using PublicDomain;

    using Ionic.Zip;
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;
}
