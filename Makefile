ADDINS = $(wildcard /usr/lib/mono/gac/nunit.core/2.6*)/addins

install:
	mkdir -p $(ADDINS)
	mcs -t:library -pkg:nunit -recurse:'src/*.cs' -out:$(ADDINS)/TeamCityAddin.dll

test: install
	mcs -t:library -pkg:nunit -out:Sample.dll test/Sample.cs
	-nunit-console Sample.dll > out.txt
	grep -F "testFailed name='Sample.Fails' message='it|'s|n|[bad|]'" out.txt
	grep -F "testIgnored name='Sample.Skipped'" out.txt
