using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

#pragma warning disable 1591

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), DebuggerNonUserCode]
internal sealed class ResourceStrings
{
    private static ResourceManager resourceManager;

    private static CultureInfo resourceCulture;

    internal static ResourceManager GetResourceManager()
    {
        if (object.ReferenceEquals(resourceManager, null))
        {
            ResourceManager manager = new ResourceManager(ResourceKeyDecoder.ath(-287583532), typeof(ResourceStrings).Assembly);
            resourceManager = manager;
        }
        return resourceManager;
    }

    internal static CultureInfo GetCulture()
    {
        return resourceCulture;
    }

    internal static void SetCulture(CultureInfo value)
    {
        resourceCulture = value;
    }

    internal static String dan()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287583694), resourceCulture);
    }

    internal static String bfy()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287583744), resourceCulture);
    }

    internal static String bfz()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287583633), resourceCulture);
    }

    internal static String bga()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287583631), resourceCulture);
    }

    internal static String bgb()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287580754), resourceCulture);
    }

    internal static String bgc()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287580747), resourceCulture);
    }

    internal static String bgd()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287580800), resourceCulture);
    }

    internal static String bge()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287572564), resourceCulture);
    }

    internal static String bgf()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287580781), resourceCulture);
    }

    internal static String bgg()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287579128), resourceCulture);
    }

    internal static String bgh()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287580678), resourceCulture);
    }

    internal static String bgi()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287580731), resourceCulture);
    }

    internal static String bgj()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287580885), resourceCulture);
    }

    internal static String bgk()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287572548), resourceCulture);
    }

    internal static String bgl()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287580879), resourceCulture);
    }

    internal static String bgm()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287580901), resourceCulture);
    }

    internal static String bgn()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287580829), resourceCulture);
    }

    internal static String bgo()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287580858), resourceCulture);
    }

    internal static String bgp()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581009), resourceCulture);
    }

    internal static String bgq()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581005), resourceCulture);
    }

    internal static String bgr()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581038), resourceCulture);
    }

    internal static String bgs()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287580936), resourceCulture);
    }

    internal static String bgt()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287580963), resourceCulture);
    }

    internal static String bgu()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581121), resourceCulture);
    }

    internal static String bgv()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581177), resourceCulture);
    }

    internal static String bgw()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581165), resourceCulture);
    }

    internal static String bgx()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581068), resourceCulture);
    }

    internal static String bgy()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581092), resourceCulture);
    }

    internal static String bgz()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287580250), resourceCulture);
    }

    internal static String bha()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287580276), resourceCulture);
    }

    internal static String bhb()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287580271), resourceCulture);
    }

    internal static String bhc()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287580164), resourceCulture);
    }

    internal static String bhd()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287580216), resourceCulture);
    }

    internal static String bhe()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287580207), resourceCulture);
    }

    internal static String bhf()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287580357), resourceCulture);
    }

    internal static String bhg()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287580413), resourceCulture);
    }

    internal static String bhh()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287580309), resourceCulture);
    }

    internal static String bhi()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287580346), resourceCulture);
    }

    internal static String bhj()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287580505), resourceCulture);
    }

    internal static String bhk()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287580540), resourceCulture);
    }

    internal static String bhl()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287580436), resourceCulture);
    }

    internal static String bhm()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287580465), resourceCulture);
    }

    internal static String bhn()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287580460), resourceCulture);
    }

    internal static String bho()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287580610), resourceCulture);
    }

    internal static String bhp()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287580662), resourceCulture);
    }

    internal static String bhq()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287580649), resourceCulture);
    }

    internal static String bhr()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287580548), resourceCulture);
    }

    internal static String bhs()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287580602), resourceCulture);
    }

    internal static String bht()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287580585), resourceCulture);
    }

    internal static String bhu()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581787), resourceCulture);
    }

    internal static String bhv()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581816), resourceCulture);
    }

    internal static String bhw()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581803), resourceCulture);
    }

    internal static String bhx()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581700), resourceCulture);
    }

    internal static String bhy()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581749), resourceCulture);
    }

    internal static String bhz()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581744), resourceCulture);
    }

    internal static String bia()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581895), resourceCulture);
    }

    internal static String bib()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581950), resourceCulture);
    }

    internal static String bic()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581847), resourceCulture);
    }

    internal static String bid()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581879), resourceCulture);
    }

    internal static String bie()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287582037), resourceCulture);
    }

    internal static String bif()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287582074), resourceCulture);
    }

    internal static String big()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287582059), resourceCulture);
    }

    internal static String bih()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581959), resourceCulture);
    }

    internal static String bii()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581985), resourceCulture);
    }

    internal static String bij()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287582172), resourceCulture);
    }

    internal static String bik()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287582193), resourceCulture);
    }

    internal static String bil()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287582181), resourceCulture);
    }

    internal static String bim()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287582110), resourceCulture);
    }

    internal static String bin()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287582092), resourceCulture);
    }

    internal static String bio()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287582118), resourceCulture);
    }

    internal static String bip()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581276), resourceCulture);
    }

    internal static String biq()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581297), resourceCulture);
    }

    internal static String bir()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581286), resourceCulture);
    }

    internal static String bis()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581186), resourceCulture);
    }

    internal static String bit()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581248), resourceCulture);
    }

    internal static String biu()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581400), resourceCulture);
    }

    internal static String biv()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287572886), resourceCulture);
    }

    internal static String biw()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581385), resourceCulture);
    }

    internal static String bix()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581409), resourceCulture);
    }

    internal static String biy()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287583078), resourceCulture);
    }

    internal static String biz()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581336), resourceCulture);
    }

    internal static String bja()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581318), resourceCulture);
    }

    internal static String bjb()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287573148), resourceCulture);
    }

    internal static String bjc()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287583092), resourceCulture);
    }

    internal static String bjd()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581370), resourceCulture);
    }

    internal static String bje()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287582998), resourceCulture);
    }

    internal static String bjf()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581352), resourceCulture);
    }

    internal static String bjg()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581532), resourceCulture);
    }

    internal static String bjh()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581562), resourceCulture);
    }

    internal static String bji()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581551), resourceCulture);
    }

    internal static String bjj()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581443), resourceCulture);
    }

    internal static String bjk()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581495), resourceCulture);
    }

    internal static String bjl()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581649), resourceCulture);
    }

    internal static String bjm()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581642), resourceCulture);
    }

    internal static String bjn()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581666), resourceCulture);
    }

    internal static String bjo()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581590), resourceCulture);
    }

    internal static String bjp()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581578), resourceCulture);
    }

    internal static String bjq()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287581630), resourceCulture);
    }

    internal static String bjr()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287577789), resourceCulture);
    }

    internal static String bjs()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586904), resourceCulture);
    }

    internal static String bjt()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586936), resourceCulture);
    }

    internal static String bju()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287576449), resourceCulture);
    }

    internal static String bjv()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586818), resourceCulture);
    }

    internal static String bjw()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287577941), resourceCulture);
    }

    internal static String bjx()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586854), resourceCulture);
    }

    internal static String bjy()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287576509), resourceCulture);
    }

    internal static String bjz()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587013), resourceCulture);
    }

    internal static String bka()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287577961), resourceCulture);
    }

    internal static String bkb()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587054), resourceCulture);
    }

    internal static String bkc()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287578095), resourceCulture);
    }

    internal static String bkd()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287578071), resourceCulture);
    }

    internal static String bke()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586957), resourceCulture);
    }

    internal static String bkf()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287577918), resourceCulture);
    }

    internal static String bkg()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587156), resourceCulture);
    }

    internal static String bkh()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287577936), resourceCulture);
    }

    internal static String bki()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587189), resourceCulture);
    }

    internal static String bkj()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287576140), resourceCulture);
    }

    internal static String bkk()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287577049), resourceCulture);
    }

    internal static String bkl()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587098), resourceCulture);
    }

    internal static String bkm()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287576998), resourceCulture);
    }

    internal static String bkn()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287576982), resourceCulture);
    }

    internal static String bko()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587123), resourceCulture);
    }

    internal static String bkp()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287577038), resourceCulture);
    }

    internal static String bkq()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587281), resourceCulture);
    }

    internal static String bkr()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287577087), resourceCulture);
    }

    internal static String bks()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587278), resourceCulture);
    }

    internal static String bkt()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287576333), resourceCulture);
    }

    internal static String bku()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587305), resourceCulture);
    }

    internal static String bkv()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287576446), resourceCulture);
    }

    internal static String bkw()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587205), resourceCulture);
    }

    internal static String bkx()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287576391), resourceCulture);
    }

    internal static String bky()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287576542), resourceCulture);
    }

    internal static String bkz()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287577800), resourceCulture);
    }

    internal static String bla()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287577644), resourceCulture);
    }

    internal static String blb()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287577616), resourceCulture);
    }

    internal static String blc()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287577829), resourceCulture);
    }

    internal static String bld()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287577617), resourceCulture);
    }

    internal static String ble()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287576228), resourceCulture);
    }

    internal static String blf()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287576241), resourceCulture);
    }

    internal static String blg()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287576189), resourceCulture);
    }

    internal static String blh()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287576869), resourceCulture);
    }

    internal static String bli()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287576403), resourceCulture);
    }

    internal static String blj()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287577720), resourceCulture);
    }

    internal static String blk()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287576221), resourceCulture);
    }

    internal static String bll()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287576087), resourceCulture);
    }

    internal static String blm()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287576075), resourceCulture);
    }

    internal static String bln()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587238), resourceCulture);
    }

    internal static String blo()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586382), resourceCulture);
    }

    internal static String blp()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287576289), resourceCulture);
    }

    internal static String blq()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586322), resourceCulture);
    }

    internal static String blr()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586362), resourceCulture);
    }

    internal static String bls()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287576259), resourceCulture);
    }

    internal static String blt()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586526), resourceCulture);
    }

    internal static String blu()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586536), resourceCulture);
    }

    internal static String blv()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287576103), resourceCulture);
    }

    internal static String blw()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586446), resourceCulture);
    }

    internal static String blx()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586646), resourceCulture);
    }

    internal static String bly()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586682), resourceCulture);
    }

    internal static String blz()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586657), resourceCulture);
    }

    internal static String bma()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586579), resourceCulture);
    }

    internal static String bmb()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586570), resourceCulture);
    }

    internal static String bmc()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586619), resourceCulture);
    }

    internal static String bmd()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586607), resourceCulture);
    }

    internal static String bme()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586755), resourceCulture);
    }

    internal static String bmf()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586807), resourceCulture);
    }

    internal static String bmg()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586796), resourceCulture);
    }

    internal static String bmh()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586717), resourceCulture);
    }

    internal static String bmi()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586738), resourceCulture);
    }

    internal static String bmj()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586723), resourceCulture);
    }

    internal static String bmk()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587928), resourceCulture);
    }

    internal static String bml()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587914), resourceCulture);
    }

    internal static String bmm()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587963), resourceCulture);
    }

    internal static String bmn()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587952), resourceCulture);
    }

    internal static String bmo()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587841), resourceCulture);
    }

    internal static String bmp()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587894), resourceCulture);
    }

    internal static String bmq()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587879), resourceCulture);
    }

    internal static String bmr()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287588060), resourceCulture);
    }

    internal static String bms()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287588045), resourceCulture);
    }

    internal static String bmt()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287588066), resourceCulture);
    }

    internal static String bmu()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587987), resourceCulture);
    }

    internal static String bmv()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587976), resourceCulture);
    }

    internal static String bmw()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287588026), resourceCulture);
    }

    internal static String bmx()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287588011), resourceCulture);
    }

    internal static String bmy()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287588192), resourceCulture);
    }

    internal static String bmz()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287588209), resourceCulture);
    }

    internal static String bna()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287588198), resourceCulture);
    }

    internal static String bnb()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287588120), resourceCulture);
    }

    internal static String bnc()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287588106), resourceCulture);
    }

    internal static String bnd()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287588156), resourceCulture);
    }

    internal static String bne()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287588142), resourceCulture);
    }

    internal static String bnf()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287588320), resourceCulture);
    }

    internal static String bng()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287588338), resourceCulture);
    }

    internal static String bnh()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287588324), resourceCulture);
    }

    internal static String bni()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287588226), resourceCulture);
    }

    internal static String bnj()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287588284), resourceCulture);
    }

    internal static String bnk()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587416), resourceCulture);
    }

    internal static String bnl()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587446), resourceCulture);
    }

    internal static String bnm()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587438), resourceCulture);
    }

    internal static String bnn()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587338), resourceCulture);
    }

    internal static String bno()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587391), resourceCulture);
    }

    internal static String bnp()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587545), resourceCulture);
    }

    internal static String bnq()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587578), resourceCulture);
    }

    internal static String bnr()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587477), resourceCulture);
    }

    internal static String bns()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587511), resourceCulture);
    }

    internal static String bnt()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587672), resourceCulture);
    }

    internal static String bnu()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587704), resourceCulture);
    }

    internal static String bnv()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587606), resourceCulture);
    }

    internal static String bnw()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587636), resourceCulture);
    }

    internal static String bnx()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587632), resourceCulture);
    }

    internal static String bny()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587785), resourceCulture);
    }

    internal static String bnz()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587814), resourceCulture);
    }

    internal static String boa()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587713), resourceCulture);
    }

    internal static String bob()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287587773), resourceCulture);
    }

    internal static String boc()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287584849), resourceCulture);
    }

    internal static String bod()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287584844), resourceCulture);
    }

    internal static String boe()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287584871), resourceCulture);
    }

    internal static String bof()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287584777), resourceCulture);
    }

    internal static String bog()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287584805), resourceCulture);
    }

    internal static String boh()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287584968), resourceCulture);
    }

    internal static String boi()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585018), resourceCulture);
    }

    internal static String boj()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585006), resourceCulture);
    }

    internal static String bok()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287584926), resourceCulture);
    }

    internal static String bol()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287584951), resourceCulture);
    }

    internal static String bom()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585118), resourceCulture);
    }

    internal static String bon()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585152), resourceCulture);
    }

    internal static String boo()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585026), resourceCulture);
    }

    internal static String bop()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585086), resourceCulture);
    }

    internal static String boq()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585248), resourceCulture);
    }

    internal static String bor()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585250), resourceCulture);
    }

    internal static String bos()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585182), resourceCulture);
    }

    internal static String bot()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585214), resourceCulture);
    }

    internal static String bou()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287584350), resourceCulture);
    }

    internal static String bov()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287584380), resourceCulture);
    }

    internal static String bow()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287584280), resourceCulture);
    }

    internal static String box()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287584309), resourceCulture);
    }

    internal static String boy()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287584470), resourceCulture);
    }

    internal static String boz()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287584500), resourceCulture);
    }

    internal static String bpa()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287584496), resourceCulture);
    }

    internal static String bpb()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287584434), resourceCulture);
    }

    internal static String bpc()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287584430), resourceCulture);
    }

    internal static String bpd()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287584583), resourceCulture);
    }

    internal static String bpe()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287584614), resourceCulture);
    }

    internal static String bpf()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287584535), resourceCulture);
    }

    internal static String bpg()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287584561), resourceCulture);
    }

    internal static String bph()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287584556), resourceCulture);
    }

    internal static String bpi()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287584707), resourceCulture);
    }

    internal static String bpj()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287584768), resourceCulture);
    }

    internal static String bpk()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287584671), resourceCulture);
    }

    internal static String bpl()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287584694), resourceCulture);
    }

    internal static String bpm()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287584681), resourceCulture);
    }

    internal static String bpn()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585857), resourceCulture);
    }

    internal static String bpo()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585913), resourceCulture);
    }

    internal static String bpp()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585809), resourceCulture);
    }

    internal static String bpq()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585801), resourceCulture);
    }

    internal static String bpr()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585825), resourceCulture);
    }

    internal static String bps()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586009), resourceCulture);
    }

    internal static String bpt()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586033), resourceCulture);
    }

    internal static String bpu()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586025), resourceCulture);
    }

    internal static String bpv()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585921), resourceCulture);
    }

    internal static String bpw()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585977), resourceCulture);
    }

    internal static String bpx()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586129), resourceCulture);
    }

    internal static String bpy()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586121), resourceCulture);
    }

    internal static String bpz()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586176), resourceCulture);
    }

    internal static String bqa()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586072), resourceCulture);
    }

    internal static String bqb()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586064), resourceCulture);
    }

    internal static String bqc()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586088), resourceCulture);
    }

    internal static String bqd()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586272), resourceCulture);
    }

    internal static String bqe()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586296), resourceCulture);
    }

    internal static String bqf()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586288), resourceCulture);
    }

    internal static String bqg()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586184), resourceCulture);
    }

    internal static String bqh()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287586237), resourceCulture);
    }

    internal static String bqi()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585366), resourceCulture);
    }

    internal static String bqj()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585355), resourceCulture);
    }

    internal static String bqk()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585379), resourceCulture);
    }

    internal static String bql()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585307), resourceCulture);
    }

    internal static String bqm()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585331), resourceCulture);
    }

    internal static String bqn()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585322), resourceCulture);
    }

    internal static String bqo()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585474), resourceCulture);
    }

    internal static String bqp()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585530), resourceCulture);
    }

    internal static String bqq()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585426), resourceCulture);
    }

    internal static String bqr()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585418), resourceCulture);
    }

    internal static String bqs()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585471), resourceCulture);
    }

    internal static String bqt()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585624), resourceCulture);
    }

    internal static String bqu()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585613), resourceCulture);
    }

    internal static String bqv()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585637), resourceCulture);
    }

    internal static String bqw()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585566), resourceCulture);
    }

    internal static String bqx()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585587), resourceCulture);
    }

    internal static String bqy()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585580), resourceCulture);
    }

    internal static String bqz()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585733), resourceCulture);
    }

    internal static String bra()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585786), resourceCulture);
    }

    internal static String brb()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585772), resourceCulture);
    }

    internal static String brc()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585671), resourceCulture);
    }

    internal static String brd()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585721), resourceCulture);
    }

    internal static String bre()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287585705), resourceCulture);
    }

    internal static String brf()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287590978), resourceCulture);
    }

    internal static String brg()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287591030), resourceCulture);
    }

    internal static String brh()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287590933), resourceCulture);
    }

    internal static String bri()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287590919), resourceCulture);
    }

    internal static String brj()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287590945), resourceCulture);
    }

    internal static String brk()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287591136), resourceCulture);
    }

    internal static String brl()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287591164), resourceCulture);
    }

    internal static String brm()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287591149), resourceCulture);
    }

    internal static String brn()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287591045), resourceCulture);
    }

    internal static String bro()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287591099), resourceCulture);
    }

    internal static String brp()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287591249), resourceCulture);
    }

    internal static String brq()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287591239), resourceCulture);
    }

    internal static String brr()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287591293), resourceCulture);
    }

    internal static String brs()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287591186), resourceCulture);
    }

    internal static String brt()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287591178), resourceCulture);
    }

    internal static String bru()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287591224), resourceCulture);
    }

    internal static String brv()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287591380), resourceCulture);
    }

    internal static String brw()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287591409), resourceCulture);
    }

    internal static String brx()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287591396), resourceCulture);
    }

    internal static String bry()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287591314), resourceCulture);
    }

    internal static String brz()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287591297), resourceCulture);
    }

    internal static String bsa()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287591352), resourceCulture);
    }

    internal static String bsb()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287590483), resourceCulture);
    }

    internal static String bsc()
    {
        return GetResourceManager().GetString(ResourceKeyDecoder.ath(-287590514), resourceCulture);
    }

    internal static String GetResourceBaseName()
    {
        return GetResourceManager().BaseName;
    }

    internal static String GetConnected()
    {
        return GetResourceManager().GetString("Connected", resourceCulture);
    }

    internal static String GetConnecting()
    {
        return GetResourceManager().GetString("Connecting", resourceCulture);
    }

    internal static String GetConnectionFailed()
    {
        return GetResourceManager().GetString("ConnectionFailed", resourceCulture);
    }

    internal static String GetCreateConnectionFailed()
    {
        return GetResourceManager().GetString("CreateConnectionFailed", resourceCulture);
    }

    internal static String GetDisconnectToolTip()
    {
        return GetResourceManager().GetString("DisconnectToolTip", resourceCulture);
    }

    internal static String GetDisconnectAllToolTip()
    {
        return GetResourceManager().GetString("DisconnectAllToolTip", resourceCulture);
    }

    internal static String GetFailedToConnectToVdiServer()
    {
        return GetResourceManager().GetString("FailedToConnectToVdiServer", resourceCulture);
    }

    internal static String GetGroupActionToolTip()
    {
        return GetResourceManager().GetString("GroupActionToolTip", resourceCulture);
    }

    internal static String GetHostOfflineToolTip()
    {
        return GetResourceManager().GetString("HostOfflineToolTip", resourceCulture);
    }

    internal static String GetHostStateInvalid()
    {
        return GetResourceManager().GetString("HostStateInvalid", resourceCulture);
    }

    internal static String GetLocalHostRefused()
    {
        return GetResourceManager().GetString("LocalHostRefused", resourceCulture);
    }

    internal static String GetLogFormLoaded()
    {
        return GetResourceManager().GetString("LogFormLoaded", resourceCulture);
    }

    internal static String GetLogFormClosed()
    {
        return GetResourceManager().GetString("LogFormClosed", resourceCulture);
    }

    internal static String GetLogOffSent()
    {
        return GetResourceManager().GetString("LogOffSent", resourceCulture);
    }

    internal static String GetLogOffFailed()
    {
        return GetResourceManager().GetString("LogOffFailed", resourceCulture);
    }

    internal static String GetLogSettingsOpened()
    {
        return GetResourceManager().GetString("LogSettingsOpened", resourceCulture);
    }

    internal static String GetLogSettingsLoaded()
    {
        return GetResourceManager().GetString("LogSettingsLoaded", resourceCulture);
    }

    internal static String GetNoDesktopType()
    {
        return GetResourceManager().GetString("NoDesktopType", resourceCulture);
    }

    internal static String GetPermissionDenied()
    {
        return GetResourceManager().GetString("PermissionDenied", resourceCulture);
    }

    internal static String GetPowerMenuToolTip()
    {
        return GetResourceManager().GetString("PowerMenuToolTip", resourceCulture);
    }

    internal static String GetResetDone()
    {
        return GetResourceManager().GetString("ResetDone", resourceCulture);
    }

    internal static String GetRestartSent()
    {
        return GetResourceManager().GetString("RestartSent", resourceCulture);
    }

    internal static String GetRestartFailed()
    {
        return GetResourceManager().GetString("RestartFailed", resourceCulture);
    }

    internal static String GetRootNodeText()
    {
        return GetResourceManager().GetString("RootNodeText", resourceCulture);
    }

    internal static String GetSettingsFileDescription()
    {
        return GetResourceManager().GetString("SettingsFileDescription", resourceCulture);
    }

    internal static String GetSettingsLoadFailed()
    {
        return GetResourceManager().GetString("SettingsLoadFailed", resourceCulture);
    }

    internal static String GetSettingsSaveFailed()
    {
        return GetResourceManager().GetString("SettingsSaveFailed", resourceCulture);
    }

    internal static String GetSettingsSaved()
    {
        return GetResourceManager().GetString("SettingsSaved", resourceCulture);
    }

    internal static String GetShutdownSent()
    {
        return GetResourceManager().GetString("ShutdownSent", resourceCulture);
    }

    internal static String GetShutdownFailed()
    {
        return GetResourceManager().GetString("ShutdownFailed", resourceCulture);
    }

    internal static String GetSplashCreatingTree()
    {
        return GetResourceManager().GetString("SplashCreatingTree", resourceCulture);
    }

    internal static String GetSplashCreatingPads()
    {
        return GetResourceManager().GetString("SplashCreatingPads", resourceCulture);
    }

    internal static String GetSplashCreatingDetails()
    {
        return GetResourceManager().GetString("SplashCreatingDetails", resourceCulture);
    }

    internal static String GetSplashFormReady()
    {
        return GetResourceManager().GetString("SplashFormReady", resourceCulture);
    }

    internal static String GetSplashLoadingSettings()
    {
        return GetResourceManager().GetString("SplashLoadingSettings", resourceCulture);
    }

    internal static String GetSplashApplyingSettings()
    {
        return GetResourceManager().GetString("SplashApplyingSettings", resourceCulture);
    }

    internal static String GetSuspendSent()
    {
        return GetResourceManager().GetString("SuspendSent", resourceCulture);
    }

    internal static String GetSuspendFailed()
    {
        return GetResourceManager().GetString("SuspendFailed", resourceCulture);
    }

    internal static String GetUnknownDesktopType()
    {
        return GetResourceManager().GetString("UnknownDesktopType", resourceCulture);
    }

    internal static String GetUnknownDisconnectReason()
    {
        return GetResourceManager().GetString("UnknownDisconnectReason", resourceCulture);
    }

    internal static String GetUnknownError()
    {
        return GetResourceManager().GetString("UnknownError", resourceCulture);
    }

    internal static String GetVmSaveSent()
    {
        return GetResourceManager().GetString("VmSaveSent", resourceCulture);
    }

    internal static String GetVmSaveFailed()
    {
        return GetResourceManager().GetString("VmSaveFailed", resourceCulture);
    }

    internal static String GetVmShutdownSent()
    {
        return GetResourceManager().GetString("VmShutdownSent", resourceCulture);
    }

    internal static String GetVmShutdownFailed()
    {
        return GetResourceManager().GetString("VmShutdownFailed", resourceCulture);
    }

    internal static String GetVmStarting()
    {
        return GetResourceManager().GetString("VmStarting", resourceCulture);
    }

    internal static String GetVmStartFailed()
    {
        return GetResourceManager().GetString("VmStartFailed", resourceCulture);
    }

    internal static String GetWakeGroupToolTip()
    {
        return GetResourceManager().GetString("WakeGroupToolTip", resourceCulture);
    }

    internal static String GetWakeUnavailableToolTip()
    {
        return GetResourceManager().GetString("WakeUnavailableToolTip", resourceCulture);
    }

    internal static String GetWakeOnLanSent()
    {
        return GetResourceManager().GetString("WakeOnLanSent", resourceCulture);
    }

    internal static String GetWakeOnLanFailed()
    {
        return GetResourceManager().GetString("WakeOnLanFailed", resourceCulture);
    }

    internal static String GetRegistrationTitle()
    {
        return GetResourceManager().GetString("RegistrationTitle", resourceCulture);
    }

    internal static String GetRegistrationDaysRemaining()
    {
        return GetResourceManager().GetString("RegistrationDaysRemaining", resourceCulture);
    }

    internal static String GetRegistrationDetail()
    {
        return GetResourceManager().GetString("RegistrationDetail", resourceCulture);
    }

    internal static String GetRegistrationKey()
    {
        return GetResourceManager().GetString("RegistrationKey", resourceCulture);
    }

    internal static String GetRegistrationRegister()
    {
        return GetResourceManager().GetString("RegistrationRegister", resourceCulture);
    }

    internal static String GetRegistrationClose()
    {
        return GetResourceManager().GetString("RegistrationClose", resourceCulture);
    }

    internal static String GetLicenseReadFailed()
    {
        return GetResourceManager().GetString("LicenseReadFailed", resourceCulture);
    }

    internal static String GetKeyRefused()
    {
        return GetResourceManager().GetString("KeyRefused", resourceCulture);
    }

    internal static String GetNodeNameMissing()
    {
        return GetResourceManager().GetString("NodeNameMissing", resourceCulture);
    }

    internal static String GetNodeServerMissing()
    {
        return GetResourceManager().GetString("NodeServerMissing", resourceCulture);
    }

    internal static String GetNodeFolderMissing()
    {
        return GetResourceManager().GetString("NodeFolderMissing", resourceCulture);
    }

    internal static String GetNodeMacInvalid()
    {
        return GetResourceManager().GetString("NodeMacInvalid", resourceCulture);
    }

    internal static String MSG_INVALID_SHUTDOWN_ERROR_CODE
    {
        get
        {
            return GetResourceManager().GetString("MSG_INVALID_SHUTDOWN_ERROR_CODE", resourceCulture);
        }
    }

    internal static String MSG_INVALID_SHUTDOWN_STATUS
    {
        get
        {
            return GetResourceManager().GetString("MSG_INVALID_SHUTDOWN_STATUS", resourceCulture);
        }
    }

    internal static String MSG_VDI_SERVER_NOT_FOUND
    {
        get
        {
            return GetResourceManager().GetString("MSG_VDI_SERVER_NOT_FOUND", resourceCulture);
        }
    }

    internal static String SplashScreenTitleText
    {
        get
        {
            return GetResourceManager().GetString("SplashScreenTitleText", resourceCulture);
        }
    }

    internal static String SplashScreenCopyrightText
    {
        get
        {
            return GetResourceManager().GetString("SplashScreenCopyrightText", resourceCulture);
        }
    }
}
